using UnityEngine;

/// <summary>
/// Animates a separate element for each coin in the challenge display when coins
/// are lost.
/// </summary>
public class AnimatedMissionDisplay : MissionDisplay
{
    #region Editor settings

    /// <summary>
    /// Controller for the Animator class.
    /// </summary>
    [SerializeField]
    private Animator[] m_animatorControllerList;

    /// <summary>
    /// The name of the boolean used to animate the particles to explode.
    /// </summary>
    [SerializeField]
    private string m_animationAliveBool = "IsAlive";

    #endregion Editor settings

    /// <summary>
    /// Caches the hash code for the string used to check the state.
    /// </summary>
    private int m_animationAliveHash;

    /// <summary>
    /// The assigned challenge view model we want to monitor.
    /// </summary>
    private IMissionViewMonitor m_missionViewMonitor;
    public IMissionViewMonitor ViewMonitor
    {
        get
        {
            return m_missionViewMonitor;
        }

        private set
        {
            if (m_missionViewMonitor != null)
            {
                UnregisterMissionViewEvents(m_missionViewMonitor);
            }

            m_missionViewMonitor = value;

            if (m_missionViewMonitor != null)
            {
                RegisterMissionViewEvents(m_missionViewMonitor);
                ConfigureForProgress(m_missionViewMonitor.Progress);
            }
        }
    }

    #region Mono

    /// <summary>
    /// Hashed once here so SetBool does not hash the string on every progress change.
    /// </summary>
    private void Awake()
    {
        m_animationAliveHash = Animator.StringToHash(m_animationAliveBool);
    }

    private void OnDestroy()
    {
        // Setting null unsubscribes from the monitor.
        ViewMonitor = null;
    }

    #endregion Mono

    #region MissionDisplay

    public override void ShowForChallenge(IMissionViewMonitor monitor)
    {
        ViewMonitor = monitor;
    }

    #endregion MissionDisplay
    
    /// <summary>
    /// Each animator stands for an equal share of progress. With 4 animators, a progress of 0.5
    /// marks the first two dead and the last two alive.
    /// </summary>
    private void ConfigureForProgress(float progress)
    {
        int animatorCount = m_animatorControllerList.Length;
        float progressStep = 1.0f / animatorCount;
        float currentProgress = progressStep;
        int animatorIndex = 0;

        // Mark the animators that are already dead
        while (animatorIndex < animatorCount)
        {
            // Each step is (index + 1) / count, the division the progress itself comes from, so a
            // progress that lands exactly on a step boundary counts.
            if (progress + Mathf.Epsilon >= currentProgress)
            {
                MarkDead(animatorIndex);
            }
            else
            {
                // Progress is cumulative, so once one step is not reached, none after it are
                // reached either.
                break;
            }
            animatorIndex ++;
            currentProgress = (float)(animatorIndex + 1) / animatorCount;
        }

        // Mark the rest as alive
        while (animatorIndex < animatorCount)
        {
            MarkAlive(animatorIndex);
            animatorIndex++;
        }
    }

    private void MarkAlive(int index)
    {
        m_animatorControllerList[index].SetBool(m_animationAliveHash, true);
    }

    private void MarkDead(int index)
    {
        m_animatorControllerList[index].SetBool(m_animationAliveHash, false);
    }

    private void RegisterMissionViewEvents(IMissionViewMonitor missionViewMonitor)
    {
        missionViewMonitor.TimeChanged += HandleTimeChanged;
        missionViewMonitor.ProgressChanged += HandleProgressChanged;
    }

    private void UnregisterMissionViewEvents(IMissionViewMonitor missionViewMonitor)
    {
        missionViewMonitor.TimeChanged -= HandleTimeChanged;
        missionViewMonitor.ProgressChanged -= HandleProgressChanged;
    }

    private void HandleTimeChanged(object sender, ChallengeTimeChangedEventArgs e)
    {
        // Not used
    }

    private void HandleProgressChanged(object sender, ChallengeProgressChangedEventArgs e)
    {
        ConfigureForProgress(e.Progress);
    }
}
