/// <summary>
/// Builds a mission where Sphero must crash a set number of times within a time limit in
/// milliseconds. CollisionMonitor must be assigned before the mission is built, because it is
/// handed to the collision part factory. InitializeMission adds the crash goal, then the time-limit
/// constraint, then fills the description's {0} with the crash count and {1} with the limit in
/// seconds. The view updater strategy and both drawers read the parts stored in fields by that
/// step, so they need it to have run first. The select screen shows fixed values taken at build
/// time, and the pause screen shows live progress.
/// </summary>
public class CrashIntoObjectsMissionFactory : BaseMissionFactory
{
    private TimeLimitMissionPart m_timeLimit;
    private CollisionChallengePart m_crashGoal;

    public CrashIntoObjectsMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        XpLevel = 1f;
        TechDescription = "Crash Sphero {0} times within {1} seconds.";
        Id = "crash";
        CompletionLevel = 1;
        Crashes = 10;
        // 90000 ms is 90 seconds in the description.
        TimeLimit = 90000;
    }

    public int Crashes { get; set; }
    public int TimeLimit { get; set; }

    /// <summary>
    /// Passed to the collision part factory on every build; if it is not set, the factory receives
    /// null.
    /// </summary>
    public ICollisionMonitor CollisionMonitor { get; set; }
    public ILocationMonitor LocationMonitor { get; set; }

    protected override void InitializeMission(Mission challenge)
    {
        AddGoals(challenge);
        AddTimeLimit(challenge);
        // Must come after AddGoals and AddTimeLimit, since it reads the Goal of both parts they
        // store.
        AdjustDescription(challenge, m_crashGoal.Goal, m_timeLimit.Goal);
    }

    private void AddGoals(Mission challenge)
    {
        AddCollisionGoal(challenge);
    }

    private void AddCollisionGoal(Mission challenge)
    {
        CollisionChallengePart.Factory factory = new CollisionChallengePart.Factory();
        factory.CollisionMonitor = CollisionMonitor;
        m_crashGoal = factory.Build();
        // Goal is set after Build, so the Crashes value replaces whatever goal the factory gave
        // the part.
        m_crashGoal.Goal = Crashes;
        challenge.AddGoal(m_crashGoal);
    }

    private void AddDistanceGoal(Mission challenge)
    {
        DriveDistanceChallengePart.Factory factory = new DriveDistanceChallengePart.Factory();
        factory.DistanceCruncher = new DistanceCruncher();
        factory.LocationMonitor = LocationMonitor;
        DriveDistanceChallengePart part = factory.Build();
        part.Goal = 2;
        challenge.AddGoal(part);
    }

    private void AddTimeLimit(Mission challenge)
    {
        m_timeLimit = new TimeLimitMissionPart();
        // Goal holds the limit in milliseconds.
        m_timeLimit.Goal = TimeLimit;
        challenge.AddConstraint(m_timeLimit);
    }

    protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(Mission challenge, IMissionViewUpdater updater)
    {
        return new TimedChallengeViewUpdaterStrategy(updater, m_timeLimit);
    }

    static void AdjustDescription(Mission challenge, int crashes, int time)
    {
        // Dividing by 1000f keeps fractions, so 90000 shows as 90 and 45500 as 45.5.
        challenge.Description = string.Format(challenge.Description, crashes, time / 1000f);
    }

    protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(Mission challenge)
    {
        // Both strings are taken once here, so the select screen shows the values from build time.
        var crashes = m_crashGoal.Goal.ToString();
        var time = GetTimeLimitString(m_timeLimit);
        return new AnonymousChallengeParameterDrawer(view =>
        {
            view.DrawParameter(m_crashGoal.Icon, crashes);
            view.DrawParameter(m_timeLimit.Icon, time);
        });
    }

    protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(Mission challenge)
    {
        return new PauseParameterDrawer
        {
            Crash = m_crashGoal,
            TimeLimit = m_timeLimit,
        };
    }

    private class PauseParameterDrawer : IMissionParameterDrawer
    {
        public CollisionChallengePart Crash { get; set; }
        public TimeLimitMissionPart TimeLimit { get; set; }

        /// <summary>
        /// Reads the parts on every draw, so the pause screen shows current progress.
        /// </summary>
        public void DrawToParameterView(IChallengeParameterView view)
        {
            view.DrawParameter(Crash.Icon, GetCurrentCollisionsString(Crash));
            view.DrawParameter(TimeLimit.Icon, GetCurrentTimeString(TimeLimit));
        }

        private string GetCurrentCollisionsString(CollisionChallengePart part)
        {
            // Formats as progress over goal, e.g. 3 crashes of 10 gives "3/10".
            return part.CurrentProgress + "/" + part.Goal;
        }
    }
}
