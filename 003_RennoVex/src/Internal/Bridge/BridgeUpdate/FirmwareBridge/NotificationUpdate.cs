/*
 * Carries a firmware notification to one robot: Perform finds the robot by device id through
 * RobotProvider and passes the notification to its FirmwareControl.
 */
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Utils;

namespace RennoVex.Internal.Bridge.BridgeUpdate.FirmwareBridge
{
    /// <summary>
    /// Encapsulates a firmware notification that was received.
    /// </summary>
    internal class NotificationUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly FirmwareNotification _notification;

        public NotificationUpdate(string deviceId, FirmwareNotification notification)
        {
            _deviceId = deviceId;
            _notification = notification;

            // Logged when the update is created, which comes before it is queued and later
            // performed.
            DLog.Verbose("FirmwareBridgeNotificationUpdate({0}, {1})", deviceId, notification);
        }

        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId);
            robot.FirmwareControl.ReceiveFirmwareNotification(_notification);
        }
    }
}
