using System;
using RennoVex.Utils;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// Values an Oval program sent with sendAsync (0x13): four-byte big-endian floats.
    /// </summary>
    public class OvalNotification : Response
    {
        public readonly float[] values;

        public OvalNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            values = new float[data.Length / 4];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = BitConverter.Int32BitsToSingle((int)BitUtils.ToUInt32(data, i * 4));
            }
        }
    }
}
