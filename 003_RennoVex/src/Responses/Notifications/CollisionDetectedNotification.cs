/*
 * Wraps the collision notification without parsing its payload, so Collision is always a
 * CollisionData built with no arguments, whatever bytes arrive.
 */
using RennoVex.Sensor;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The robot detected a collision (0x07).
    /// </summary>
    public class CollisionDetectedNotification : Response
    {
        public CollisionDetectedNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            Collision = new CollisionData();
        }

        public CollisionData Collision { get; private set; }
    }
}
