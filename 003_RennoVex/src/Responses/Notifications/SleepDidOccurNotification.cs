namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The robot is going to sleep (0x14).
    /// </summary>
    public class SleepDidOccurNotification : Response
    {
        public SleepDidOccurNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
