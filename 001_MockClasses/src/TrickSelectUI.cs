/*
 * Shows and hides the trick selection panel by fading its UIPanel alpha. It feeds TrickSelectRoot
 * with entries from the app's TrickIndexManager, or, in the editor without one, from a TrickIndex
 * resource. A single instance is created from a Resources prefab on first access. Start builds the
 * scroll view and subscribes to trick-list changes. Show and Hide switch bloom, the colour scheme,
 * core particles and a tutorial start condition, and raise OnShow and OnHide.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event payloads carrying the affected button or the new used, locked or toggled state.
/// </summary>
public class TrickSelectButtonEventArgs : System.EventArgs {
    public TrickSelectButton TrickButton { get; set; }
}

public class TrickSelectButtonUsedEventArgs : System.EventArgs {
    public bool IsUsed {get; set;}
}

public class TrickSelectButtonLockEventArgs : System.EventArgs {
    public bool IsLocked { get; set; }
}

public class TrickSelectButtonToggledEventArgs : System.EventArgs {
    public bool IsToggled { get; set; }
}

[RequireComponent(typeof(UIPanel))]
public class TrickSelectUI : MonoBehaviour
{
    public const string kResourcePath = "NewTrickSelectUI";

    public event System.EventHandler<System.EventArgs> OnShow;
    public event System.EventHandler<System.EventArgs> OnHide;

    public static TrickSelectUI Instance {
        get {
            // Loads and instantiates the prefab at kResourcePath on first access. OnDestroy clears
            // the cached instance, so the next access makes a new one.
            return s_instance ?? (s_instance = Instantiate(Resources.Load<TrickSelectUI>(kResourcePath)));
        }
    }

   
    private static TrickSelectUI s_instance;

    [SerializeField] private TrickSelectRoot m_trickSelectRoot;

    [SerializeField] TrickInfoPanel m_trickInfoPanel;

    [SerializeField] private ReplaceUIColorScheme ColorSchemeReplacement;
    [SerializeField] private float m_animationTime;

	UIPanel m_panel;

    Tricks.TrickIndexManager m_trickIndex;

    TutorialController m_tutorialController;

    bool m_shown;

    Coroutine m_animateOutRoutine;

    [SerializeField]
    private RandomIdleParticlePlayback m_coreParticlePlayback;

    [SerializeField]
    private List<ParticleSystem> m_coreGroupParticles = new List<ParticleSystem>();

    [SerializeField]
    private ButtonClickedBehaviour m_backButtonClickedSender;

    [SerializeField]
    private Tutorial m_notEnoughCoresTutorial;

    void Awake() {
        m_tutorialController = TutorialController.Instance;

        SpheroApp awakeApp = SingletonBehaviour<SpheroApp>.Instance;
        if (awakeApp != null) {
            m_trickIndex = awakeApp.TrickIndexManager;
        }

        m_panel = GetComponent<UIPanel>();
        // Starts fully transparent; Show sets alpha to 1.
        m_panel.alpha = 0f;
    }

    bool SuppressTutorials(string tutorialId)
    {
        // Registered with the tutorial controller only while shown. Returns true when the panel is
        // hidden or for the not-enough-cores tutorial.
        return !m_shown ||
               tutorialId == m_notEnoughCoresTutorial.Id;
    }

    void OnEnable() {
        if (m_backButtonClickedSender != null) {
            m_backButtonClickedSender.ClickedEvent += HandleBackButtonClicked;
        }
    }

    void OnDisable() {
        if (m_backButtonClickedSender != null) {
            m_backButtonClickedSender.ClickedEvent -= HandleBackButtonClicked;
        }
    }


  
    private void ShowCoreParticles( bool show)
    {
        for (int i = 0; i < m_coreGroupParticles.Count; i++ )
        {
            // Activation is set before Play or Stop, so playing happens on an active object.
            m_coreGroupParticles[i].gameObject.SetActive( show );
            if ( show ) {
                m_coreGroupParticles[i].Play( true );
            } else {
                m_coreGroupParticles[i].Stop( true );
            }
        }

        if ( m_coreParticlePlayback != null ) {
            m_coreParticlePlayback.TurnOn( show );
        } 
    }

    void Start() {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null) {
            m_trickIndex = app.TrickIndexManager;
        }

        m_trickSelectRoot.InitializeScrollView(GetTrickEntries());


        RegisterEventHandlers();

        ShowCoreParticles( false );
    }

    void OnDestroy() {

        if (s_instance == this) {
            s_instance = null;
		}

        // The condition is registered only while shown, so it is removed only in that case.
        if (m_shown && m_tutorialController != null) {
            m_tutorialController.RemoveTutorialStartCondition(SuppressTutorials);
        }

        UnregisterEventHandlers();
    }

	public void Show() {
        // Stopping a running fade keeps AnimateOut from later restoring bloom and the colour
        // scheme, or zeroing alpha, on a reshown panel.
        if (m_animateOutRoutine != null) {
            StopCoroutine(m_animateOutRoutine);
            m_animateOutRoutine = null;
        }
		DisableBloomUntilDismissed.EnableBloom(false);
        ColorSchemeReplacement.ApplyColorSchemeReplacement();

        // Entries are reloaded and the condition added only on a hidden-to-shown change; particles
        // and OnShow happen on every call.
        if (!m_shown)
        {
            m_trickSelectRoot.InitializeScrollView(GetTrickEntries());
            m_trickInfoPanel.RefreshInfoPanelFromButton(m_trickSelectRoot.GetSelectedButton());
            m_panel.alpha = 1f;
            m_shown = true;

            if (m_tutorialController != null)
            {
                m_tutorialController.AddTutorialStartCondition(SuppressTutorials);
            }
        }
        
        ShowCoreParticles( true );


        InvokeOnShowEvent();
	}

    private void InvokeOnShowEvent () {
        if (OnShow != null) {
            OnShow(this, EventArgs.Empty);
        }
    }

    private void InvokeOnHide () {
        if (OnHide != null) {
            OnHide(this, EventArgs.Empty);
        }
    }

    public void ResetTricks()
    {
        m_trickSelectRoot.RefreshScrollView(GetTrickEntries());
    }

    List<TrickIndex.Entry> GetTrickEntries()
    {
        if (m_trickIndex == null)
        {
            return Application.isEditor ? GenerateEditorTrickEntries() : null;
        }

        List<TrickIndex.Entry> entries = m_trickIndex.GetEntries();
        // ToList copies the entries, so GenerateTrickList's placeholder insert never touches the
        // manager's list.
        return entries.ToList();
    }

    static List<TrickIndex.Entry> GenerateEditorTrickEntries()
    {
        TrickIndex trickIndex = Resources.Load<TrickIndex>("TrickIndex");

        return trickIndex.GetEntries().ToList();
    }

    public void Hide() {
        if (m_shown) {
            // The panel is marked hidden at once. The fade keeps running and restores bloom and
            // the colour scheme when done.
            m_animateOutRoutine = StartCoroutine(AnimateOut());

            if (m_tutorialController != null)
            {
                m_tutorialController.RemoveTutorialStartCondition(SuppressTutorials);
            }

            m_shown = false;
        }

        ShowCoreParticles( false );

        InvokeOnHide();
    }

    IEnumerator AnimateOut() {
        float time = m_animationTime;

        while (time > 0) {
            // Alpha tracks the remaining time: with m_animationTime 0.5, alpha is 1 on the first
            // frame and about 0.5 after 0.25 s. A zero m_animationTime skips the loop.
            float t = time / m_animationTime;
            m_panel.alpha = t;

            yield return null;
            time -= Time.deltaTime;
        }
        ColorSchemeReplacement.RevertToDefaultColorPalette();
		DisableBloomUntilDismissed.EnableBloom(true);
		m_panel.alpha = 0;
        m_shown = false;
        m_animateOutRoutine = null;
    }

    void RegisterEventHandlers() {
	    if (m_trickIndex != null) {
            m_trickIndex.OnTrickListChanged += HandleTrickListChanged;
        }
    }

    void UnregisterEventHandlers() {
        if (m_trickIndex != null) {
            m_trickIndex.OnTrickListChanged -= HandleTrickListChanged;
        }
    }

    /// <summary>
    /// The passed list is ignored and entries are fetched again. After the first build,
    /// InitializeScrollView only re-sorts the existing buttons.
    /// </summary>
    void HandleTrickListChanged(List<TrickIndex.Entry> newlist) {
        m_trickSelectRoot.InitializeScrollView(GetTrickEntries());
    }

    void HandleBackButtonClicked() {
        Hide();
    }
}
