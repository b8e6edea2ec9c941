namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// A macro reached a marker (0x06).
    /// </summary>
    public class MacroEmitNotification : Response
    {
        public MacroEmitNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
