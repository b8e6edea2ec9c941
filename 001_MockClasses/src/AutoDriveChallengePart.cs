/// <summary>
/// A modifier that keeps the robot rolling at Speed for as long as the mission runs: the player
/// only steers. The speed is forced through the driver's drive modifier, and whenever the robot is
/// not driving it is set rolling again on its last heading.
/// </summary>
public class AutoDriveChallengePart : MissionPart
{
    private readonly ISpheroDriver m_driver;
    private readonly ForceSpeedDriveModifier m_modifier = new ForceSpeedDriveModifier();

    public AutoDriveChallengePart(ISpheroDriver driver)
    {
        m_driver = driver;
        DisplayNameKey = "MISSION_DISPLAY_NAME_AUTODRIVE";
        Icon = MissionIconId.AutoDrivePart;
    }

    public float Speed { get; set; }

    protected override void OnStart()
    {
        StartAutoDrive();
    }

    protected override void OnStop()
    {
        StopAutoDrive();
    }

    protected override void OnPause()
    {
        StopAutoDrive();
    }

    protected override void OnResume()
    {
        StartAutoDrive();
    }

    public override void Update(float deltaTime)
    {
        if (!IsStarted || IsPaused)
        {
            return;
        }

        if (!m_driver.IsDriving)
        {
            m_driver.Drive(m_driver.PreviousHeading, Speed);
        }
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    private void StartAutoDrive()
    {
        m_modifier.Speed = Speed;
        m_driver.DriveModifier = m_modifier;
        m_driver.Drive(m_driver.PreviousHeading, Speed);
    }

    private void StopAutoDrive()
    {
        m_driver.DriveModifier = null;
        m_driver.Stop();
    }
}
