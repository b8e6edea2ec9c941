namespace RennoVex.Sensor
{
    /// <summary>
    /// Position (cm) or velocity (mm/s) on the floor plane, as the robot streams it.
    /// </summary>
    public class LocatorReading
    {
        public LocatorReading(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; private set; }

        public float Y { get; private set; }
    }

    /// <summary>
    /// Raw accelerometer values per axis.
    /// </summary>
    public class AccelerometerReading
    {
        public AccelerometerReading(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; private set; }

        public float Y { get; private set; }

        public float Z { get; private set; }
    }

    /// <summary>
    /// Raw gyro rates per axis.
    /// </summary>
    public class GyroReading
    {
        public GyroReading(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; private set; }

        public float Y { get; private set; }

        public float Z { get; private set; }
    }

    /// <summary>
    /// Orientation angles in degrees.
    /// </summary>
    public class AttitudeReading
    {
        public AttitudeReading(float pitch, float roll, float yaw)
        {
            Pitch = pitch;
            Roll = roll;
            Yaw = yaw;
        }

        public float Pitch { get; private set; }

        public float Roll { get; private set; }

        public float Yaw { get; private set; }
    }

    /// <summary>
    /// Orientation as the four raw quaternion components.
    /// </summary>
    public class QuaternionReading
    {
        public QuaternionReading(float q0, float q1, float q2, float q3)
        {
            Q0 = q0;
            Q1 = q1;
            Q2 = q2;
            Q3 = q3;
        }

        public float Q0 { get; private set; }

        public float Q1 { get; private set; }

        public float Q2 { get; private set; }

        public float Q3 { get; private set; }
    }

    /// <summary>
    /// The robot's collision report, kept as it arrived.
    /// </summary>
    public class CollisionData
    {
        public CollisionData(byte[] rawData)
        {
            RawData = rawData;
        }

        public byte[] RawData { get; private set; }
    }
}
