/// <summary>
/// A goal of shaking the robot Goal times. One shake is the acceleration rising to
/// ShakeUpAcceleration and falling back under ShakeDownAcceleration (in g; a ball at rest reads
/// about 1). Collision sounds are muted while the part runs, as shaking would set them off.
/// </summary>
public class ShakeChallengePart : MissionPart
{
    public const float ShakeUpAcceleration = 2.0f;
    public const float ShakeDownAcceleration = 1.5f;

    private readonly IAccelerationMonitor m_accelerationMonitor;
    private readonly IShakeSoundPlayer m_soundPlayer;
    private bool m_shakingUp;

    public ShakeChallengePart(IAccelerationMonitor accelerationMonitor, IShakeSoundPlayer soundPlayer)
    {
        m_accelerationMonitor = accelerationMonitor;
        m_soundPlayer = soundPlayer;
        DisplayNameKey = "MISSION_DISPLAY_NAME_SHAKE";
        Icon = MissionIconId.ShakePart;
    }

    protected override void OnStart()
    {
        m_shakingUp = false;
        m_accelerationMonitor.AccelerationEvent += HandleAccelerationEvent;
        if (m_soundPlayer != null)
        {
            m_soundPlayer.TurnOffCollisionSounds();
        }
    }

    protected override void OnStop()
    {
        m_accelerationMonitor.AccelerationEvent -= HandleAccelerationEvent;
        if (m_soundPlayer != null)
        {
            m_soundPlayer.TurnOnCollisionSounds();
        }
    }

    public override void Update(float deltaTime)
    {
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    private void HandleAccelerationEvent(object sender, AccelerationEventArgs e)
    {
        if (!IsStarted || IsPaused)
        {
            return;
        }

        if (!m_shakingUp && e.AccelOne >= ShakeUpAcceleration)
        {
            m_shakingUp = true;
            if (m_soundPlayer != null)
            {
                m_soundPlayer.PlayShakeUpSound();
            }
        }
        else if (m_shakingUp && e.AccelOne < ShakeDownAcceleration)
        {
            m_shakingUp = false;
            if (m_soundPlayer != null)
            {
                m_soundPlayer.PlayShakeDownSound();
            }
            CurrentProgress++;
            CheckProgress();
        }
    }
}
