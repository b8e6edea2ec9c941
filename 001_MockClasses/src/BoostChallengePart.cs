/// <summary>
/// Turns booster drain into mission progress. Starting subscribes to the booster's notification and
/// ended events, stopping unsubscribes from them, and each event or resume recomputes and checks
/// progress. Nothing is recomputed before start or while paused.
/// </summary>
public class BoostChallengePart : MissionPart
{
	private IBooster m_booster;

	public BoostChallengePart(IBooster booster)
	{
		m_booster = booster;
		Goal = 100;
		DisplayNameKey = "MISSION_DISPLAY_NAME_BOOST";
		CompletionMessageKey = "MISSION_FAILED_BOOST_DEPLETED";
		Icon = MissionIconId.BoostPart;
	}

	protected override void OnStart()
	{
		m_booster.BoostEndedEvent += HandleBoostEndedEvent;
		m_booster.BoostNotificationEvent += HandleBoostNotificationEvent;
		Goal = 100;
	}

	private void HandleBoostNotificationEvent(object sender, BoostNotificationEventArgs e)
	{
		CheckBoostLevel();
	}
	
	protected override void OnResume()
	{
		CheckBoostLevel();
	}
	
	void CheckBoostLevel()
	{
		if (!IsStarted || IsPaused)
		{
			return;
		}
		RefreshProgress();
		CheckProgress();
	}
	
	private void RefreshProgress()
	{
		// Progress is the used share of Goal. For example, with BoostRemaining at 0.255, the cast
		// truncates 25.5 to 25, giving 100 - 25 = 75.
		CurrentProgress = Goal - (int)(Goal * m_booster.BoostRemaining);
	}
	
	private void HandleBoostEndedEvent(object sender, BoostNotificationEventArgs e)
	{
		CheckBoostLevel();
	}

	public override void Update(float deltaTime)
	{
	}

	protected override void OnStop()
	{
		m_booster.BoostEndedEvent -= HandleBoostEndedEvent;
		m_booster.BoostNotificationEvent -= HandleBoostNotificationEvent;
	}
	
	public override void DrawToParameterView(IChallengePartParameterView view)
	{
	}
}
