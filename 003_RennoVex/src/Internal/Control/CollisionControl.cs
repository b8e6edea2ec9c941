using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Sensor;
using RennoVex.Utils;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// Turns on the robot's collision detection and passes each collision it reports to
    /// CollisionDetected.
    /// </summary>
    public class CollisionControl
    {
        public delegate void CollisionDetectedDelegate(Robot robot, CollisionData data);

        /// <summary>
        /// Configure collision detection: method, X threshold, X speed factor, Y threshold, Y speed
        /// factor, and the dead time after a collision in 10 ms steps. These values are for
        /// running into walls at driving speed.
        /// </summary>
        private static readonly DeviceCommandId ConfigureCollisionDetectionDci = new DeviceCommandId(0x02, 0x12);
        private static readonly byte[] WallCollisionSettings = { 0x01, 100, 100, 100, 100, 10 };

        private CollisionDetectedDelegate _collisionDetectedInvoker;
        private Robot _robot;

        public event CollisionDetectedDelegate CollisionDetected
        {
            add { _collisionDetectedInvoker += value; }
            remove { _collisionDetectedInvoker -= value; }
        }

        public CollisionControl(Robot robot)
        {
            _robot = robot;
            _robot.RegisterAsyncResponseType(AsynchronousId.CollisionDetected, typeof(CollisionDetectedNotification));
            _robot.RobotReceivedResponse += HandleRobotReceivedResponse;
        }

        public void StartDetectionForWallCollisions()
        {
            var message = new DeviceMessage(ConfigureCollisionDetectionDci, WallCollisionSettings);
            message.RequestsResponse = false;
            _robot.WriteMessage(message);
        }

        private void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            if (response is CollisionDetectedNotification)
            {
                DLog.Verbose("Collision detected");
                if (_collisionDetectedInvoker != null)
                {
                    _collisionDetectedInvoker(_robot, ((CollisionDetectedNotification)response).Collision);
                }
            }
        }
    }
}
