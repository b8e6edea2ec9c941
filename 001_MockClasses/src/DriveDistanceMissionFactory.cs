/// <summary>
/// Builds a mission to drive Sphero a set distance within a time limit. Distance is stored in units
/// that are divided by 100 wherever it is shown next to "meters", and time is in milliseconds.
/// InitializeMission adds the distance goal, then the time constraint, then formats the
/// description. The parts are kept in fields and reused by the view updater strategy and both
/// drawers, so InitializeMission must run first. GetDistanceString is public and static so the
/// nested pause drawer and other code can share the same display rule.
/// </summary>
public class DriveDistanceMissionFactory : BaseMissionFactory
{
    private DriveDistanceChallengePart m_goal;
    private TimeLimitMissionPart m_constraint;
    
    public DriveDistanceMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        Name = "Drive Sphero!";
        TechDescription = "Drive Sphero for {0} meters within {1} seconds!";
        StoryDescription = "No extra description.";
        XpLevel = 1f;
        Id = "drive distance";
        CompletionLevel = 1;
        // 1000 is shown as 10 meters after division by 100.
        Distance = 1000;
        // 60000 ms is 60 seconds.
        TimeLimit = 60000;
    }

    public int Distance { get; set; }
    public int TimeLimit { get; set; }
    
    /// <summary>
    /// Handed to the distance part factory on each build, so set it before building.
    /// </summary>
    public ILocationMonitor LocationMonitor { get; set; }

    protected override void InitializeMission(Mission challenge)
    {
        AddGoal(challenge, Distance);
        AddConstraint(challenge, TimeLimit);
        // Runs after the parts exist, but formats from the properties, not from the parts' Goal
        // values.
        AdjustDescription(challenge, Distance, TimeLimit);
    }

    protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(Mission challenge, IMissionViewUpdater updater)
    {
        return new TimedChallengeViewUpdaterStrategy(updater, m_constraint);
    }

    private void AddGoal(Mission challenge, int distance)
    {
        DriveDistanceChallengePart.Factory factory = new DriveDistanceChallengePart.Factory();
        // Each built goal gets its own DistanceCruncher instance.
        factory.DistanceCruncher = new DistanceCruncher();
        factory.LocationMonitor = LocationMonitor;
        m_goal = factory.Build();
        // Overrides whatever goal the factory set with the configured distance.
        m_goal.Goal = distance;
        challenge.AddGoal(m_goal);
    }

    private void AddConstraint(Mission challenge, int time)
    {
        m_constraint = new TimeLimitMissionPart();
        m_constraint.Goal = time;
        challenge.AddConstraint(m_constraint);
    }

    static void AdjustDescription(Mission challenge, int distance, int time)
    {
        // Distance uses integer division, so 1050 shows as 10; time uses 1000f, so 60000 shows as
        // 60 and 45500 as 45.5.
        challenge.Description = string.Format(challenge.Description, distance / 100, time / 1000f);
    }

    protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(Mission challenge)
    {
        // Strings are computed once, so the select screen keeps build-time values.
        string distance = GetDistanceString(m_goal);
        string time = GetTimeLimitString(m_constraint);
        return new AnonymousChallengeParameterDrawer(view =>
        {
            view.DrawParameter(m_goal.Icon, distance);
            view.DrawParameter(m_constraint.Icon, time);
        });
    }

    protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(Mission challenge)
    {
        return new PauseParameterDrawer
        {
            Distance = m_goal,
            TimeLimit = m_constraint,
        };
    }

    public static string GetDistanceString(DriveDistanceChallengePart part)
    {
        // Integer division truncates: a goal of 1050 gives "10".
        return (part.Goal / 100).ToString();
    }
        
    private class PauseParameterDrawer : IMissionParameterDrawer
    {
        public DriveDistanceChallengePart Distance { get; set; }
        public TimeLimitMissionPart TimeLimit { get; set; }

        public void DrawToParameterView(IChallengeParameterView view)
        {
            view.DrawParameter(Distance.Icon, GetCurrentDistanceString(Distance));
            view.DrawParameter(TimeLimit.Icon, GetCurrentTimeString(TimeLimit));
        }

        private string GetCurrentDistanceString(DriveDistanceChallengePart part)
        {
            // Progress is truncated the same way as the goal, e.g. 450 of 1000 gives "4/10".
            return (part.CurrentProgress / 100) + "/" + DriveDistanceMissionFactory.GetDistanceString(part);
        }
    }
}
