/*
 * Reads the battery state from the notification's first byte, cast straight to BatteryState.
 */
using RennoVex.Internal.Power;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The battery's state (0x01), one byte.
    /// </summary>
    public class PowerNotification : Response
    {
        public PowerNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // An empty payload gives Unknown instead of failing on data[0]; any bytes past the
            // first are ignored.
            BatteryState = data.Length > 0 ? (BatteryState)data[0] : BatteryState.Unknown;
        }

        public BatteryState BatteryState { get; private set; }
    }
}
