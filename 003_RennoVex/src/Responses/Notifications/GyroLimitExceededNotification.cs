namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// One or more gyro axes went past their limit (0x0C): one byte of axis bits.
    /// </summary>
    public class GyroLimitExceededNotification : Response
    {
        public GyroLimitExceededNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (data.Length > 0)
            {
                GyroAxisLimitExceeded = (GyroAxisLimitExceededMask)data[0];
            }
        }

        public GyroAxisLimitExceededMask GyroAxisLimitExceeded { get; private set; }
    }
}
