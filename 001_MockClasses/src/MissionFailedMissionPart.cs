/// <summary>
/// A constraint that completes when the watched mission fails, carrying that failure's reason and
/// icon, so the mission holding it fails the same way.
/// </summary>
public class MissionFailedMissionPart : MissionPart
{
    private readonly Mission m_mission;

    public MissionFailedMissionPart(Mission mission)
    {
        m_mission = mission;
        Goal = 1;
        Icon = mission.Icon;
    }

    protected override void OnStart()
    {
        Goal = 1;
        m_mission.FailedEvent += HandleMissionFailed;
    }

    protected override void OnStop()
    {
        m_mission.FailedEvent -= HandleMissionFailed;
    }

    public override void Update(float deltaTime)
    {
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    private void HandleMissionFailed(object sender, MissionFailedEventArgs e)
    {
        if (!IsStarted)
        {
            return;
        }

        CompletionMessageKey = e.Message;
        Icon = e.Icon;
        CurrentProgress = 1;
        CheckProgress();
    }
}
