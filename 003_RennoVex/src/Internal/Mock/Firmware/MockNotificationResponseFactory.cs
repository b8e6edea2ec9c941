namespace RennoVex.Internal.Mock.Firmware
{
    using System;
    using System.Collections.Generic;
    using Responses.Notifications;
    using RennoVex.Utils;
    using UnityEngine;

    internal static class MockNotificationResponseFactory
    {
        internal static byte[] MakePowerNotification(MockNativeRobot robot)
        {
            // The payload is a single byte holding the battery state enum value.
            return MockResponseFactory.MakeNotification(AsynchronousId.PowerNotification, new[] { (byte)robot.BatteryState });
        }

        /// <summary>
        /// The report is ASCII text, one "name: value" line for each thing the mock knows of itself.
        /// </summary>
        internal static byte[] MakeL1DiagnosticsNotification(MockNativeRobot robot)
        {
            var report = string.Format("Name: {0}\nSerial: {1}\nModel: {2}\nBattery: {3}\n",
                robot.Name, robot.SerialNumber, robot.ModelNumber, robot.BatteryState);
            return MockResponseFactory.MakeNotification(AsynchronousId.Level1DiagnosticResponse, System.Text.Encoding.ASCII.GetBytes(report));
        }

        /// <summary>
        /// One signed two-byte big-endian value for each bit of the streaming mask, bits 31 down to
        /// 0, then bits 63 down to 32, as SensorUpdateNotification reads them. A bit the mock has
        /// no value for reads 0.
        /// </summary>
        internal static byte[] MakeSensorNotification(ulong mask, Dictionary<int, float> values)
        {
            var data = new List<byte>();
            for (int n = 0; n < 64; n++)
            {
                int bit = n < 32 ? 31 - n : 95 - n;
                if ((mask & (1UL << bit)) != 0)
                {
                    float value;
                    values.TryGetValue(bit, out value);
                    data.AddRange(BitUtils.ConvertToByteArray(ToShort(value), 2));
                }
            }
            return MockResponseFactory.MakeNotification(AsynchronousId.SensorDataStreaming, data.ToArray());
        }

        /// <summary>
        /// The acceleration X, Y, Z (raw scale), the axes that tripped (1 X, 2 Y), the X and Y
        /// magnitudes, the speed (0 to 255) and a timestamp in milliseconds, all big-endian.
        /// </summary>
        internal static byte[] MakeCollisionNotification(Vector3 acceleration, byte speed, uint timestamp)
        {
            short x = ToShort(acceleration.x), y = ToShort(acceleration.y), z = ToShort(acceleration.z);
            var data = new List<byte>();
            data.AddRange(BitUtils.ConvertToByteArray(x, 2));
            data.AddRange(BitUtils.ConvertToByteArray(y, 2));
            data.AddRange(BitUtils.ConvertToByteArray(z, 2));
            data.Add((byte)((x != 0 ? 1 : 0) | (y != 0 ? 2 : 0)));
            data.AddRange(BitUtils.ConvertToByteArray(Math.Abs(x), 2));
            data.AddRange(BitUtils.ConvertToByteArray(Math.Abs(y), 2));
            data.Add(speed);
            data.AddRange(BitUtils.ConvertToByteArray(timestamp, 4));
            return MockResponseFactory.MakeNotification(AsynchronousId.CollisionDetected, data.ToArray());
        }

        /// <summary>
        /// Sensor values saturate at the ends of their two bytes.
        /// </summary>
        private static short ToShort(float value)
        {
            return (short)Math.Round(Mathf.Clamp(value, -short.MaxValue, short.MaxValue));
        }
    }
}
