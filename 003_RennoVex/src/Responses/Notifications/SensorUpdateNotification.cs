using System.Collections.Generic;
using RennoVex.Sensor;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// One frame of streamed sensor data (0x03). It carries a signed two-byte big-endian value for
    /// each bit of the streaming mask in force, in the order the mask is sent: bits 31 down to 0,
    /// then bits 63 down to 32. A reading is built only when all of its values are present.
    /// </summary>
    public class SensorUpdateNotification : Response
    {
        public SensorUpdateNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            ulong mask = robot.SensorControl.CurrentMask;
            var values = new Dictionary<int, float>();
            int index = 0;
            for (int n = 0; n < 64 && index + 1 < data.Length; n++)
            {
                int bit = n < 32 ? 31 - n : 95 - n;
                if ((mask & (1UL << bit)) != 0)
                {
                    values[bit] = (short)((data[index] << 8) | data[index + 1]);
                    index += 2;
                }
            }

            float[] v;
            if (Read(values, out v, 18, 17, 16)) Attitude = new AttitudeReading();
            if (Read(values, out v, 15, 14, 13)) Accelorometer = new AccelerometerReading(v[0], v[1], v[2]);
            if (Read(values, out v, 12, 11, 10)) Gyrometer = new GyroReading();
            if (Read(values, out v, 63, 62, 61, 60)) Quat = new QuaternionReading();
            if (Read(values, out v, 59, 58)) Location = new LocatorReading(v[0], v[1]);
            if (Read(values, out v, 56, 55)) Velocity = new LocatorReading(v[0], v[1]);
        }

        public AttitudeReading Attitude { get; private set; }

        public AccelerometerReading Accelorometer { get; private set; }

        public GyroReading Gyrometer { get; private set; }

        public QuaternionReading Quat { get; private set; }

        public LocatorReading Location { get; private set; }

        public LocatorReading Velocity { get; private set; }

        private static bool Read(Dictionary<int, float> values, out float[] result, params int[] bits)
        {
            result = new float[bits.Length];
            for (int i = 0; i < bits.Length; i++)
            {
                if (!values.TryGetValue(bits[i], out result[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
