namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// An OrbBasic program stopped with an error, as codes (0x0A).
    /// </summary>
    public class OrbBasicErrorMessageBinaryNotification : Response
    {
        public OrbBasicErrorMessageBinaryNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
