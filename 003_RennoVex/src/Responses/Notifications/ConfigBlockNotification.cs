namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The robot's config block (0x04); Data holds it as sent.
    /// </summary>
    public class ConfigBlockNotification : Response
    {
        public ConfigBlockNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
