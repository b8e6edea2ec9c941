/// <summary>
/// Robot model numbers as the robot reports them in its versioning (ConfigurationControl.Version);
/// Ollie's is the one the SDK's default Ollie versioning carries, the others follow it.
/// </summary>
public enum RobotModelNumbers
{
    Ollie = 10,
    R2,
    R2D2
}
