/*
 * Carries a firmware update progress value to one robot; Perform finds the robot by device id and
 * passes the value unchanged to its FirmwareControl.
 */
namespace RennoVex.Internal.Bridge.BridgeUpdate.FirmwareBridge
{
    /// <summary>
    /// Encapsulates a firmware update progress update that was received.
    /// </summary>
    internal class ProgressUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly float _progress;

        public ProgressUpdate(string deviceId, float progress)
        {
            _deviceId = deviceId;
            _progress = progress;
        }

        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId);
            robot.FirmwareControl.ReceiveFirmwareProgressUpdate(_progress);
        }
    }
}
