/*
 * Singleton that holds the rewards from the last completed challenge until they are claimed. When
 * MissionControl reports completion, it switches the UI to m_stateToSwitchTo. When rewards become
 * available, it stores the cores, experience and trick rewards and raises
 * OnCoresChallengeRewardAvailable, but only if a cores reward is present. ClaimReward starts a
 * coroutine that claims each pending slot one second apart. Each claim stops m_sphero, applies the
 * reward and empties that slot.
 */
using RennoVex;
using System.Collections;
using UnityEngine;

public class ChallengeCompleteListener : SingletonBehaviour<ChallengeCompleteListener>
{
    public event MissionRewardAvailableDelegate OnCoresChallengeRewardAvailable;
    public delegate void MissionRewardAvailableDelegate(
        CoresMissionReward coresReward,
        ExperienceMissionReward experienceReward,
        TrickMissionReward trickReward);

    public CoresMissionReward PendingCoresReward { get; set; }
    public ExperienceMissionReward PendingExperienceReward { get; set; }
    public TrickMissionReward PendingTrickReward { get; set; }
    /// <summary>
    /// True while at least one slot is still waiting to be claimed.
    /// </summary>
    public bool HasReward
    {
        get { return PendingCoresReward != null || PendingExperienceReward != null || PendingTrickReward != null; }
    }

    private MissionControl m_challengeControl;
    private UIStateManager m_stateManager;
    private RennoVex.Sytavan m_sphero;

    [SerializeField]
    private bool m_immediate;

    [SerializeField]
    private UIStateManager.States m_stateToSwitchTo = UIStateManager.States.ChallengeComplete;

    private void Start()
    {
        SpheroApp spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        GameUtils.EditorAssert(spheroApp != null, "Cannot find SpheroApp");
        // The device is fetched once here; every reward claim stops it before applying.
        m_sphero = spheroApp.Sphero;

        m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
        m_stateManager = SingletonBehaviour<UIStateManager>.Instance;
        RegisterEventHandlers();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.ChallengeHasCompleted += OnChallengeCompleted;
            m_challengeControl.RewardIsAvailable += OnChallengeRewardAvailable;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.ChallengeHasCompleted -= OnChallengeCompleted;
            m_challengeControl.RewardIsAvailable -= OnChallengeRewardAvailable;
        }
    }

    public void ChallengeComplete()
    {
        m_stateManager.ChangeState(m_stateToSwitchTo, m_immediate);
    }

    private void OnChallengeCompleted(object sender, MissionCompletedEventArgs e)
    {
        ChallengeComplete();
    }

    private void OnChallengeRewardAvailable(object sender, MissionRewardEventArgs e)
    {
        // Each new notification overwrites all three slots, including unclaimed ones; a reward of
        // another type becomes null through the as cast and is treated as absent.
        PendingCoresReward = e.CoresReward as CoresMissionReward;
        PendingExperienceReward = e.ExperienceReward as ExperienceMissionReward;
        PendingTrickReward = e.TrickReward as TrickMissionReward;

        // Experience or trick rewards without a cores reward are stored but not announced.
        if (PendingCoresReward != null && OnCoresChallengeRewardAvailable != null)
        {
            OnCoresChallengeRewardAvailable(PendingCoresReward, PendingExperienceReward, PendingTrickReward);
        }
    }

    public void ClaimReward()
    {
        DebugLogManager.LogInfo("Claiming rewards. Trick: " + PendingTrickReward);
        StartCoroutine(ScheduleRewardClaims());
    }

    /// <summary>
    /// Each slot is read when its turn comes, about three seconds in total. A reward stored during
    /// the wait is claimed too, and an overlapping second run finds already-emptied slots and skips
    /// them.
    /// </summary>
    private IEnumerator ScheduleRewardClaims()
    {
        /* Stagger claiming rewards to avoid losing multiple notifications */
        yield return new WaitForSeconds(1);
        ClaimCoresReward();

        yield return new WaitForSeconds(1);
        ClaimExperienceReward();

        yield return new WaitForSeconds(1);
        ClaimTrickReward();
    }

    public void ClaimCoresReward()
    {
        ClaimReward(PendingCoresReward);
        PendingCoresReward = null;
    }

    private void ClaimReward(IMissionReward reward)
    {
        // Empty slots return early, so they do not stop the device.
        if (reward == null)
        {
            return;
        }

        // The device is stopped before the reward is applied.
        m_sphero.Stop();
        reward.Apply();
    }

    public void ClaimExperienceReward()
    {
        ClaimReward(PendingExperienceReward);
        PendingExperienceReward = null;
    }

    public void ClaimTrickReward()
    {
        ClaimReward(PendingTrickReward);
        PendingTrickReward = null;
    }
}
