/// <summary>
/// How the player drives: with the on-screen joystick (the default, stored as 0) or by tilting the
/// phone.
/// </summary>
public enum DriveControlType
{
    JOYSTICK = 0,
    TILT = 1
}
