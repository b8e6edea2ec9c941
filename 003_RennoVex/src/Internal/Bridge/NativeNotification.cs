/*
 * Native connection notification codes, whose numbers differ from RobotState (Connecting is 0 here
 * and 2 there).
 */
namespace RennoVex.Internal.Bridge
{
    internal enum NativeNotification
    {
        Connecting = 0,
        Connected = 1,
        Online = 2,
        Offline = 3,
        Disconnected = 4,
        FailedConnect = 5,
        RadioAck = 172,
    }
}
