/*
 * Runs the reward choice screen as a small state machine. At Start it reads the current left and
 * right options from LevelProgressControl, announces them, and enters SelectReward, or
 * AllRewardsUnlocked when either option is missing. The button scripts then call SelectOption,
 * PurchaseSelectedOption, CancelSelectedOption or Dismiss, each of which leads to SetState, and
 * listeners follow OnStateChanged and the option events. While not shown, it holds back tutorials,
 * and it plays instruction clips until the player has received a reward.
 */
using UnityEngine;

[RequireComponent(typeof(ChildrenShouldAnimateOutNotifier))]
public class RewardOptionUI : MonoBehaviour
{
    public enum State
    {
        Invalid = -1,
        SelectReward = 0,
        LeftRewardSelected = 1,
        RightRewardSelected = 2,
        AllRewardsUnlocked = 3,
        Exit = 4,
    }

    private LevelProgressControl m_progressControl;

    public delegate void StateChangedDelegate(State state);

    public StateChangedDelegate OnStateChanged;

    private TutorialController m_tutorialController;

    private bool m_shown;

    [SerializeField]
    private Tutorial m_rewardTutorial;

    private ChildrenShouldAnimateOutNotifier m_animateOutNotifier;

    /// <summary>
    /// Invalid until Start runs ShowForCurrentLevel; after that the code here only moves between
    /// the other five values.
    /// </summary>
    private State m_state = State.Invalid;

    private SettingsControl m_settingsControl;
    private SoundPlayer m_soundPlayer;

    [SerializeField]
    private float m_soundVolume = 1f;

    [SerializeField]
    private float m_soundPitch = 1f;

    [SerializeField] 
    private LocalizedAudioClip m_getItInstructionClip;

    [SerializeField] 
    private LocalizedAudioClip m_levelUpAgainClip;

    private AudioSource _instructionAudioSource;

    public event RewardOptionSetDelegate OnLeftOptionChanged;
    public event RewardOptionSetDelegate OnRightOptionChanged;
    public event RewardOptionSelectedDelegate OnOptionSelected;
    public event RewardOptionSetDelegate OnOptionConfirmed;
    public event RewardOptionSetDelegate OnOptionCancelled;

    public delegate void RewardOptionSelectedDelegate(LevelProgressControl.RewardOption option, bool isLeft);
    public delegate void RewardOptionSetDelegate(LevelProgressControl.RewardOption option);

    public LevelProgressControl.RewardOption LeftOption { get; private set; }

    public LevelProgressControl.RewardOption RightOption { get; private set; }

    public LevelProgressControl.RewardOption SelectedOption { get; private set; }

    public bool SelectedOptionIsLeft { get; private set; }

    public State CurrentState
    {
        get
        {
            return m_state;
        }
        private set
        {
            m_state = value;
        }
    }
    
    public RewardOptionUI Show()
    {
        RewardOptionUI toShow;
        // An instance active in the hierarchy is reused; otherwise a copy is created, so callers
        // must use the returned instance.
        if (gameObject.activeInHierarchy)
        {
            toShow = this;
        }
        else
        {
            toShow = Instantiate(this);
        }

        toShow.m_shown = true;

        // Cancel any tutorials which are currently happening.
        toShow.m_tutorialController.StopCurrentTutorial();
        return toShow;
    }

    public void Dismiss()
    {
        m_shown = false;

        SetState(State.Exit);
        // Listeners see Exit before the children are told to animate out.
        m_animateOutNotifier.NotifyShouldAnimateOut();
    }

    private void Awake()
    {
        m_tutorialController = TutorialController.Instance;
        m_animateOutNotifier = GetComponent<ChildrenShouldAnimateOutNotifier>();
        var app = SpheroApp.Instance;
        if (app != null)
        {
            m_settingsControl = app.SettingsControl;
            m_soundPlayer = app.SoundPlayer;
        }
    }

    private void Start()
    {
        m_progressControl = LevelProgressControl.Instance;

        RegisterEventHandlers();

        ShowForCurrentLevel();
        // ShouldShowTutorial reads the state that ShowForCurrentLevel just set, so the reward
        // tutorial starts only when both options exist.
        ShowRewardTutorial();

        m_tutorialController.AddTutorialStartCondition(SuppressTutorials);
    }

    private void OnDestroy()
    {
        if (m_tutorialController != null)
        {
            m_tutorialController.RemoveTutorialStartCondition(SuppressTutorials);
        }

        UnregisterEventHandlers();
    }

    private void ShowRewardTutorial()
    {
        if (ShouldShowTutorial())
        {
            m_tutorialController.StartTutorial(m_rewardTutorial);
        }
    }

    private bool ShouldShowTutorial()
    {
        return CurrentState != State.AllRewardsUnlocked
               && CurrentState != State.Invalid;
    }

    private void ShowForCurrentLevel()
    {
        LevelProgressControl.RewardOption leftOption;
        LevelProgressControl.RewardOption rightOption;
        // Either out value may be null; that case is treated below as all rewards being unlocked.
        m_progressControl.GetCurrentRewardOptions(out leftOption, out rightOption);

        LeftOption = leftOption;
        // Both option events fire before SetState, so state listeners find LeftOption and
        // RightOption already current.
        if (OnLeftOptionChanged != null)
        {
            OnLeftOptionChanged(LeftOption);
        }

        RightOption = rightOption;
        if (OnRightOptionChanged != null)
        {
            OnRightOptionChanged(RightOption);
        }

        if (leftOption == null || rightOption == null)
        {
            SetState(State.AllRewardsUnlocked);
        }
        else
        {
            SetState(State.SelectReward);
        }
    }

    public void SelectOption(bool selectedLeft)
    {
        // The side is kept separately because PurchaseSelectedOption redeems by side, not by the
        // option object.
        SelectedOption = selectedLeft ? LeftOption : RightOption;
        SelectedOptionIsLeft = selectedLeft;
        if (OnOptionSelected != null)
        {
            OnOptionSelected(SelectedOption, selectedLeft);
        }
        SetState(selectedLeft ? State.LeftRewardSelected : State.RightRewardSelected);
        // The clip plays only while HasReceivedAReward is false.
        PlayInstructionSound(m_getItInstructionClip);
    }

    private void PlayInstructionSound(LocalizedAudioClip clip)
    {
        if (ShouldPlayInstructionSound())
        {
            PlaySound(clip);
        }
    }
    
    private void InitializeAudioSource()
    {
        if (_instructionAudioSource == null && m_soundPlayer != null)
        {
            // Fetched once and reused, so each new instruction clip stops the previous one on the
            // same source; without a SoundPlayer no clip plays.
            _instructionAudioSource = m_soundPlayer.GetAudioSource(m_soundVolume, m_soundPitch);
        }
    }

    private bool ShouldPlayInstructionSound()
    {
        return m_settingsControl != null && !m_settingsControl.HasReceivedAReward;
    }
    
    private void PlaySound(LocalizedAudioClip clip)
    {
        InitializeAudioSource();

        if (_instructionAudioSource != null)
        {
            _instructionAudioSource.Stop();
            clip.PlayAudioClip(_instructionAudioSource, m_soundVolume, m_soundPitch, false);
        }
    }

    public void PurchaseSelectedOption()
    {
        LevelProgressControl progressControl = LevelProgressControl.Instance;
        // Redeems by SelectedOptionIsLeft; OnOptionConfirmed then receives the option before it is
        // cleared.
        progressControl.RedeemReward(SelectedOptionIsLeft);

        if (OnOptionConfirmed != null)
        {
            OnOptionConfirmed(SelectedOption);
        }

        SelectedOption = null;
        ShowForCurrentLevel();
        // The level-up clip plays before the reward flag is set; swapping these would silence it
        // on the first redemption.
        PlayInstructionSound(m_levelUpAgainClip);
        SetThatPlayerHasRecievedAReward();
    }

    private void SetThatPlayerHasRecievedAReward()
    {
        if (m_settingsControl != null)
        {
            m_settingsControl.HasReceivedAReward = true;
        }
    }

    public void CancelSelectedOption()
    {
        if (OnOptionCancelled != null)
        {
            OnOptionCancelled(SelectedOption);
        }
        SelectedOption = null;
        // Rebuilding moves the state from a selected state back to SelectReward or
        // AllRewardsUnlocked, which raises OnStateChanged.
        ShowForCurrentLevel();
    }

    private bool SuppressTutorials(string tutorialId)
    {
        // Returns true whenever the screen has not been shown or was dismissed.
        return !m_shown;
    }

    private void RegisterEventHandlers()
    {
        if (m_progressControl != null)
        {
            m_progressControl.OnLevelRedeemed += HandleLevelRedeemed;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_progressControl != null)
        {
            m_progressControl.OnLevelRedeemed -= HandleLevelRedeemed;
        }
    }

    private void HandleLevelRedeemed()
    {
        ShowForCurrentLevel();
    }

    private void SetState(State state)
    {
        // Repeated states raise nothing; for example, running ShowForCurrentLevel twice with both
        // options present raises SelectReward once.
        if (state != CurrentState)
        {
            CurrentState = state;
            if (OnStateChanged != null)
            {
                OnStateChanged(state);
            }
        }
    }

    /// <summary>
    /// The Conditional attribute removes calls to these methods from builds where UNITY_EDITOR is
    /// not defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void EDITORMarkAllRewardsUnlocked()
    {
        SetState(State.AllRewardsUnlocked);
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void EDITORMarkRewardsAvailable()
    {
        SetState(State.SelectReward);
    }
}
