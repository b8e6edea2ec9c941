using System;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Utils;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The robot's soul block (0x0D), 1024 bytes.
    /// </summary>
    public class SoulReadNotification : Response
    {
        public SoulReadNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // A block that is not a soul leaves Soul null.
            try
            {
                Soul = new Soul(data);
            }
            catch (FormatException e)
            {
                DLog.Error("Soul read from robot is invalid: " + e.Message);
            }
        }

        public Soul Soul { get; private set; }
    }
}
