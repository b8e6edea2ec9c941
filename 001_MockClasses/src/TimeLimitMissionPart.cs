/// <summary>
/// Counts the milliseconds a mission has been running (pauses excluded) and completes when Goal
/// milliseconds have passed: as a constraint it is a time limit, as a goal a time to survive.
/// </summary>
public class TimeLimitMissionPart : MissionPart
{
    private float m_elapsedMilliseconds;

    public TimeLimitMissionPart()
    {
        DisplayNameKey = "MISSION_DISPLAY_NAME_TIME_LIMIT";
        CompletionMessageKey = "MISSION_FAILED_TIME_LIMIT";
        Icon = MissionIconId.TimeLimitPart;
    }

    protected override void OnStart()
    {
        m_elapsedMilliseconds = 0;
    }

    protected override void OnStop()
    {
    }

    public override void Update(float deltaTime)
    {
        if (!IsStarted || IsPaused || IsCompleted)
        {
            return;
        }

        m_elapsedMilliseconds += deltaTime * 1000f;
        CurrentProgress = (int)m_elapsedMilliseconds;
        CheckProgress();
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }
}
