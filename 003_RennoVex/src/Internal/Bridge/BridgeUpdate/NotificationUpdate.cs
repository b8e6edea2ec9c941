using RennoVex.Utils;

namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    /// <summary>
    /// Encapsulates a notification received from a robot. The notification indicates
    /// that some state has changed and must be re-pulled from the robot. No notification
    /// will move or change the state of the robot, they are pull-only updates.
    /// </summary>
    internal class NotificationUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly int _modelNumber;
        private readonly NativeNotification _notification;

        public NotificationUpdate(string deviceId, int modelNumber, NativeNotification notification)
        {
            _deviceId = deviceId;
            _modelNumber = modelNumber;
            _notification = notification;
        }

        /// <summary>
        /// The robot is looked up by id and model number when the update is performed, not stored
        /// when it is created.
        /// </summary>
        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId, _modelNumber);
            robot.ReceiveNativeNotification(_notification);
        }
    }
}
