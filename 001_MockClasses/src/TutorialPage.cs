/*
 * Shows one tutorial step: a series of localized text entries in a bubble over a registered
 * target, announced through OnPageDisplayed. The page appears only once it has been requested, a
 * target is registered and no animation is running. RequestPage and OnTargetAvailable both lead
 * into TryToShowPage, which waits on AnimationController when needed. ProgressPage walks the text
 * entries, and the last one ends with a dismiss button, a timed dismiss or neither.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialPage : MonoBehaviour
{
    public delegate void OnPageDisplayedDelegate(TutorialPage page, bool displayed);
    public event OnPageDisplayedDelegate OnPageDisplayed;

    public Tutorial Tutorial { get; private set; }
    public bool IsDisplayed { get; private set; }

    [SerializeField]
    private bool m_showDismissButton = false;
    public bool ShowDismissButton { get { return m_showDismissButton; } set { m_showDismissButton = value; } }

    [SerializeField]
    private bool m_dontBlockTouches = false;
    public bool DontBlockTouches { get { return m_dontBlockTouches; } set { m_dontBlockTouches = value; } }

    [SerializeField]
    private string[] m_textKeyArray;
    public string[] TextKeyArray { get { return m_textKeyArray; } set { m_textKeyArray = value; } }

    [SerializeField]
    private LocalizedAudioClip[] m_audioClipArray;
    public LocalizedAudioClip[] AudioClipArray { get { return m_audioClipArray; } set { m_audioClipArray = value; } }
    private SoundPlayer SoundPlayer { get; set; }

    /// <summary>
    /// Index into m_textKeyArray of the text now in the bubble; ShowPage resets it to 0.
    /// </summary>
    private int m_page;

    [SerializeField]
    private float m_dismissDelay;
    public float DismissDelay { get { return m_dismissDelay; } set { m_dismissDelay = value; } }

    private TutorialTarget m_target;
    private TutorialBubble m_bubble;

    /// <summary>
    /// Set by RequestPage and cleared by DismissPage; TryToShowPage does nothing while it is false.
    /// </summary>
    private bool m_pageRequested = false;
    private Localizer m_localizer;

    /// <summary>
    /// Must run before RequestPage: it sets the owning Tutorial, used for titles and controller
    /// access, and lets each TutorialPageAction on this object subscribe.
    /// </summary>
    public void Initialize(Tutorial tutorial)
    {
        Tutorial = tutorial;
        m_target = null;
        m_bubble = null;
        m_pageRequested = false;
        m_localizer = Localizer.DefaultLocalizer;

        TutorialPageAction[] actionArray = GetComponents<TutorialPageAction>();
        foreach (TutorialPageAction action in actionArray)
        {
            action.Initialize(this);
        }
    }

	public void RequestPage()
	{
		m_pageRequested = true;
		TryToShowPage();
	}

	/// <summary>
	/// With three keys, the first call shows entry 1 and returns. The second shows entry 2, hides
	/// Continue and adds the dismiss button or starts the timed dismiss. The third reaches 3 and
	/// dismisses.
	/// </summary>
	public void ProgressPage()
	{
        m_page++;
        if (m_page >= m_textKeyArray.Length)
        {
            DismissPage();
        }
        else
        {
            m_bubble.Text = GetCurrentText();

            if (m_page < m_textKeyArray.Length - 1)
            {
                return;
            }

            m_bubble.HideContinueButton();
            if (m_showDismissButton) 
            {
                m_bubble.ShowDismissButton(Tutorial, !DontBlockTouches);
            }
            else if (ShouldDismissAfterDelay())
            {
                DismissAfterDelay();
            }
        }
	}

	/// <summary>
	/// Unlike HidePage alone, this clears the request and raises the event, so the page will not
	/// come back when a target returns.
	/// </summary>
	public void DismissPage()
	{
        if (OnPageDisplayed != null)
        {
            OnPageDisplayed(this, false);
        }
        m_pageRequested = false;
		HidePage();
	}

    private void HidePage()
    {
        if (m_bubble != null)
        {
            m_bubble.Dismiss();
        }

        IsDisplayed = false;
    }

    public void OnTargetAvailable(TutorialTarget target)
    {
        DebugLogManager.LogInfo("Target " + target.name + " became available on " + name);
        m_target = target;
        TryToShowPage();
    }

    private void TryToShowPage()
    {
        if (!m_pageRequested)
        {
            DebugLogManager.LogInfo(name + " not requested");
            return;
        }
		// Only one subscription is made however often this is reached; HandleAnimationFinishing
		// retries once animations end.
		if (AnimationController.Instance.IsAnimating)
		{
			WaitForAnimationsToComplete();
		}
        else if (m_target == null)
		{
			// Without a target, the request stays pending until OnTargetAvailable arrives.
			DebugLogManager.LogWarning("Cannot find target for " + Tutorial.Id + "'s page", DebugLogManager.Category.Tutorials);
		}
        else
        {
            ShowPage();
        }
    }

	private bool m_waitingForAnimations = false;	
    private void WaitForAnimationsToComplete()
    {
        if (m_waitingForAnimations)
		{
			return;
		}

        m_waitingForAnimations = true;
		AnimationController.Instance.OnFinishedAnimating += HandleAnimationFinishing;
    }

    private void HandleAnimationFinishing()
    {
        // Unsubscribes before retrying, so a retry that finds animations running again subscribes
        // afresh.
        StopWaitingForAnimations();
        TryToShowPage();
    }

    private void StopWaitingForAnimations()
    {
        if (!m_waitingForAnimations)
		{
			return;
		}

		m_waitingForAnimations = false;
		AnimationController.Instance.OnFinishedAnimating -= HandleAnimationFinishing;
    }

    private void ShowPage()
    {
        DebugLogManager.LogInfo("Page " + name + " shown!");
        IsDisplayed = true;
        m_page = 0;

        m_bubble = Tutorial.Controller.ShowBubbleOnTarget(m_target);
        m_bubble.Title = Tutorial.Title;
        m_bubble.Text = GetCurrentText();

        // Plays only the clip for entry 0, and only when at least one clip exists; SoundPlayer is
        // taken from the app the first time one is available.
        if (m_audioClipArray.Length > 0 && m_audioClipArray.Length - 1 >= m_page)
        {
            LocalizedAudioClip clip = m_audioClipArray[m_page];
            SpheroApp app = SpheroApp.Instance;

            if (SoundPlayer == null && app != null)
            {
                SoundPlayer = app.SoundPlayer;
            }
            if (SoundPlayer != null)
            {
                clip.PlayAudioClip(SoundPlayer);
            }
        }

        // If there is more than one page, we should show the
        // "Continue" button so that the user can move between them.
        if (m_textKeyArray.Length > 1)
        {
            m_bubble.ShowContinueButton(this);
        }
        else if (m_showDismissButton) 
        {
            m_bubble.ShowDismissButton(Tutorial, !DontBlockTouches);
        }
        else if (ShouldDismissAfterDelay())
        {
            DismissAfterDelay();
        }

        // Raised after the bubble is filled, so page actions react to a page already on screen.
        if (OnPageDisplayed != null)
        {
            OnPageDisplayed(this, true);
        }
    }

    private string GetCurrentText()
    {
        return m_localizer.Localize(m_textKeyArray[m_page]);
    }

    private bool ShouldDismissAfterDelay()
    {
        return m_dismissDelay > 0;
    }

    private void DismissAfterDelay()
    {
        // The wait runs as a coroutine on the TutorialController instance. When it ends, the page
        // is dismissed only if it is still displayed, so an earlier dismissal wins.
        TutorialController.Instance.StartCoroutine(DismissAfterDelay(m_dismissDelay));
    }

    public void OnTargetUnavailable(TutorialTarget target)
    {
        DebugLogManager.LogInfo("Target " + target.name + " became unavailable on " + name);
        if (m_target != target)
        {
            return;
        }

        // Hides without clearing the request, so a later OnTargetAvailable shows the page again
        // from entry 0.
        m_target = null;
        if (IsDisplayed)
        {
            HidePage();
        }
    }

    /// <summary>
    /// Dismisses the current tutorial page after a delay.
    /// </summary>
    private IEnumerator DismissAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (IsDisplayed)
        {
            DismissPage();
        }
    }
}
