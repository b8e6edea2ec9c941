/*
 * Carries a firmware error code to the robot with the stored device id; Perform looks that robot
 * up through RobotProvider and hands the error to its FirmwareControl.
 */
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Utils;

namespace RennoVex.Internal.Bridge.BridgeUpdate.FirmwareBridge
{
    /// <summary>
    /// Encapsulates a firmware error that was received
    /// </summary>
    internal class ErrorUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly FirmwareError _error;

        public ErrorUpdate(string deviceId, FirmwareError error)
        {
            _deviceId = deviceId;
            _error = error;
        }

        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId);
            robot.FirmwareControl.ReceiveFirmwareError(_error);
        }
    }
}
