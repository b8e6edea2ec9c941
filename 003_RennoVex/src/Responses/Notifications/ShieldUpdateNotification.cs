using RennoVex.Utils;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// How full the shields are after damage (0x0F): one byte, 0 to 255 mapped to 0 to 1.
    /// </summary>
    public class ShieldUpdateNotification : Response
    {
        public readonly float PercentRemaining;

        public ShieldUpdateNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (IsOK && data.Length == 1)
            {
                PercentRemaining = ((float)data[0]) / byte.MaxValue;
            }
            else
            {
                DLog.Verbose("ShieldUpdateNotification: data length is not what is expected");
            }
        }
    }
}
