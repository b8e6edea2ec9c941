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
    /// Raw gyro rates; nothing reads their values, only that a reading arrived.
    /// </summary>
    public class GyroReading
    {
    }

    /// <summary>
    /// Orientation angles; nothing reads their values, only that a reading arrived.
    /// </summary>
    public class AttitudeReading
    {
    }

    /// <summary>
    /// Orientation as a quaternion; nothing reads its values, only that a reading arrived.
    /// </summary>
    public class QuaternionReading
    {
    }

    /// <summary>
    /// The robot's collision report; nothing reads its payload, only that a collision arrived.
    /// </summary>
    public class CollisionData
    {
    }
}
