/// <summary>
/// Summary icons span 1 to 6, part icons span 7 to 13 and add a time limit, and 40 to 42 cover
/// inverted drives and Abandoned; None is 0.
/// </summary>
public enum MissionIconId
{
    None = 0,
    // challenge summary icons
    AutoDrive = 1,
    Boost = 2,
    Crash = 3,
    DriveDistance = 4,
    Shake = 5,
    TargetSpeed = 6,

    // challenge description part icons
    AutoDrivePart = 7,
    BoostPart = 8,
    CollisionPart = 9,
    DriveDistancePart = 10,
    ShakePart = 11,
    TargetSpeedPart = 12,
    TimeLimitPart = 13,

    DriveInverted = 40,
    AutoDriveInverted = 41,
    Abandoned = 42,
}
