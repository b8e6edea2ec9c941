/// <summary>
/// Builds a mission in which Sphero drives on its own at a fixed speed, made of an auto-drive
/// modifier, a time-limit goal and a collision constraint. The constructor stores the driver and
/// collision monitor and sets the defaults: 5 collisions, a time limit of 60000 and a speed of 0.7.
/// InitializeMission creates the three parts and then fills the description placeholders from them.
/// The parts stay in fields so the view updater strategy and both parameter drawers can read them,
/// so those overrides depend on InitializeMission having run first.
/// </summary>
public class AutoDriveMissionFactory : BaseMissionFactory
{
    private readonly ISpheroDriver m_spheroDriver;
	private readonly ICollisionMonitor m_collisionMonitor;
	/// <summary>
	/// These three fields are overwritten on each build and hold the parts of the most recently
	/// built mission.
	/// </summary>
	private TimeLimitMissionPart m_timeLimit;
	private CollisionChallengePart m_collisionConstraint;
	private AutoDriveChallengePart m_autoDrive;

    public AutoDriveMissionFactory(
		ISpheroDriver driver, ICollisionMonitor collisionMonitor, IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
		: base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
		m_spheroDriver = driver;
		m_collisionMonitor = collisionMonitor;
		// 각각 차례대로 Name, Description, XP, Key, Number of Stars, Number of collisions, Time Limit, Auto Drive Speed
		Name = "Unstoppable";
		TechDescription = "Drive Sphero for {0} meters within {1} seconds, and get less than {2} collisions. Careful, Sphero will drive at {3}% speed without stopping!";
		StoryDescription = "No extra description.";
		XpLevel = 1;
		Id = "autodrive";
		CompletionLevel = 1;
		Collisions = 5;
		TimeLimit = 60000;
		Speed = 0.7f;
	}

	public int Collisions { get; set; }
	public int TimeLimit { get; set; }
	public float Speed { get; set; }

	/// <summary>
	/// InitializeDescription reads all three part fields, so it must stay last in this sequence.
	/// </summary>
	protected override void InitializeMission(Mission challenge)
	{
		InitializeAutoDrive(challenge);
		InitializeTimeLimit(challenge);
		InitializeCollisionConstraint(challenge);
		InitializeDescription(challenge);
	}
	
	private void InitializeAutoDrive(Mission challenge)
	{
		m_autoDrive = new AutoDriveChallengePart(m_spheroDriver)
		{
			Speed = Speed
		};
		challenge.AddModifier(m_autoDrive);
	}

	private void InitializeTimeLimit(Mission challenge)
	{
		m_timeLimit = new TimeLimitMissionPart()
		{
			Goal = TimeLimit
		};
        challenge.AddGoal(m_timeLimit);
	}

    private void InitializeCollisionConstraint(Mission challenge)
    {
		var collisionMonitors = new CollisionChallengePart.Factory()
		{
			CollisionMonitor = m_collisionMonitor
		};
		m_collisionConstraint = collisionMonitors.Build();
		m_collisionConstraint.Goal = Collisions;
        challenge.AddConstraint(m_collisionConstraint);
    }

    private void InitializeDescription(Mission challenge)
    {
        // Converts milliseconds to seconds for the {1} placeholder, so the default of 60000 shows
        // as 60.
        float timeLimit = m_timeLimit.Goal / 1000.0f;
         
        int constraintCount = m_collisionConstraint.Goal;
        int autoSpeed = GetSpeedPercentage();

        challenge.Description = string.Format(
            challenge.Description, 0, timeLimit, constraintCount, autoSpeed
            );
    }
	
	private int GetSpeedPercentage()
	{
        // (int)는 float의 실수부를 버림
		return (int)(m_autoDrive.Speed * 100.0f + 0.5f);
	}

	protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy(Mission challenge, IMissionViewUpdater updater)
	{
		var viewUpdaterStrategy = new TimedChallengeViewUpdaterStrategy(updater, m_timeLimit);
		return viewUpdaterStrategy;
	}

	protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer(Mission challenge)
    {
		// These strings are computed once here, so the select screen shows the configured values;
		// the icons are read from the fields only when the drawer runs.
		string timeLimit = GetTimeLimitString(m_timeLimit);
		string collisions = m_collisionConstraint.Goal.ToString();
		
        return new AnonymousChallengeParameterDrawer((view) =>
        {
			view.DrawParameter(m_autoDrive.Icon, string.Empty);
			view.DrawParameter(m_timeLimit.Icon, timeLimit);
			view.DrawParameter(m_collisionConstraint.Icon, collisions, "MAX");
        });
    }

	/// <summary>
	/// Unlike the select screen drawer, this one keeps the parts themselves and formats their
	/// current values on every draw.
	/// </summary>
	protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer(Mission challenge)
    {
		var ret = new PauseParameterDrawer()
        {
			AutoDrive = m_autoDrive,
			TimeLimit = m_timeLimit,
			Collisions = m_collisionConstraint
		};
		return ret;
	}
	
	public static string GetCurrentCollisionsString(CollisionChallengePart part)
	{
		// For example, 2 collisions against a Goal of 5 gives "2/5".
		return part.CurrentProgress + "/" + part.Goal;
	}

	private class PauseParameterDrawer : IMissionParameterDrawer
	{
		public AutoDriveChallengePart AutoDrive { get; set; }
		public TimeLimitMissionPart TimeLimit { get; set; }
		public CollisionChallengePart Collisions { get; set; }

		public void DrawToParameterView(IChallengeParameterView view)
		{
			view.DrawParameter(AutoDrive.Icon, string.Empty);
			view.DrawParameter(TimeLimit.Icon, GetCurrentTimeString(TimeLimit));
			view.DrawParameter(Collisions.Icon, AutoDriveMissionFactory.GetCurrentCollisionsString(Collisions), "MAX");
        }
	}
}
