/// <summary>
/// Builds a challenge to shake Sphero NumberOfShakes times within TimeLimit milliseconds.
/// </summary>
public class ShakeSpheroMissionFactory : BaseMissionFactory
{
    private readonly IShakeSoundPlayer m_shakeSoundPlayer;
    /// <summary>
    /// These hold the parts of the most recently built mission, and the later Initialize methods
    /// read them.
    /// </summary>
    private ShakeChallengePart m_shakeGoal;
    private TimeLimitMissionPart m_timeLimit;

    public ShakeSpheroMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder, IShakeSoundPlayer shakeSoundPlayer)
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        m_shakeSoundPlayer = shakeSoundPlayer;
        Name = "Shake Sphero!";
        TechDescription = "Shake Sphero {0} times within {1} seconds.";
        StoryDescription = "No extra description.";
        XpLevel = 1f;
        Id = MissionManager.SHAKE_ID;
        CompletionLevel = 1;
        NumberOfShakes = 15;
        // This is in milliseconds: 15000 is 15 seconds.
        TimeLimit = 15000;
    }

    public int NumberOfShakes { get; set; }
    public int TimeLimit { get; set; }

    /// <summary>
    /// This monitor is handed to each shake part when it is built, so setting it later leaves parts
    /// already built unchanged.
    /// </summary>
    public IAccelerationMonitor AccelerationMonitor { private get; set; }

    protected override void InitializeMission(Mission challenge)
    {
        // NumberOfShakes is read now, so later changes only affect missions built afterwards.
        m_shakeGoal = new ShakeChallengePart(AccelerationMonitor, m_shakeSoundPlayer)
        {
            Goal = NumberOfShakes
        };
        challenge.AddGoal(m_shakeGoal);

        m_timeLimit = new TimeLimitMissionPart
        {
            Goal = TimeLimit
        };
        challenge.AddConstraint(m_timeLimit);

        // {0} is the number of shakes and {1} the seconds, e.g. 15000 shows as 15.
        challenge.Description = string.Format(challenge.Description, NumberOfShakes, TimeLimit / 1000f);
    }

    protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(Mission challenge, IMissionViewUpdater updater)
    {
        // The timed strategy is given this mission's time-limit part.
        return new TimedChallengeViewUpdaterStrategy(updater, m_timeLimit);
    }

    protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(Mission challenge)
    {
        // These values are captured as strings at build time, so the select screen shows the
        // settings rather than live progress.
        var shakes = m_shakeGoal.Goal.ToString();
        var time = GetTimeLimitString(m_timeLimit);
        var shakeIcon = m_shakeGoal.Icon;
        var timeIcon = m_timeLimit.Icon;
        return new AnonymousChallengeParameterDrawer(view =>
        {
            view.DrawParameter(shakeIcon, shakes);
            view.DrawParameter(timeIcon, time);
        });
    }

    protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(Mission challenge)
    {
        // The parts themselves are captured, so each draw shows current progress, such as 4/15.
        // Local copies also keep the drawer on this mission's parts after a later build replaces
        // the fields.
        var shake = m_shakeGoal;
        var timeLimit = m_timeLimit;
        return new AnonymousChallengeParameterDrawer(view =>
        {
            view.DrawParameter(shake.Icon, shake.CurrentProgress + "/" + shake.Goal);
            view.DrawParameter(timeLimit.Icon, GetCurrentTimeString(timeLimit));
        });
    }
}
