namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// An OrbBasic program stopped with an error, as text (0x09).
    /// </summary>
    public class OrbBasicErrorMessageAsciiNotification : Response
    {
        public OrbBasicErrorMessageAsciiNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
