using RennoVex.Utils;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// How much boost is left (0x11): one byte, 0 to 255 mapped to 0 to 1.
    /// </summary>
    public class BoostUpdateNotification : Response
    {
        public readonly float BoostRemaining;

        public BoostUpdateNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (IsOK && data.Length == 1)
            {
                BoostRemaining = ((float)data[0]) / byte.MaxValue;
            }
            else
            {
                DLog.Verbose("BoostUpdateNotification: data length is not what is expected");
            }
        }
    }
}
