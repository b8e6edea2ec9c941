namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    /// <summary>
    /// Encapsulates the received signal strength indication (RSSI) received from a robot. The RSSI indicates
    /// how the other robots are receiving signal from the robot, and not the phone itself. RSS updates will not
    /// move or change the state of the robot.
    /// </summary>
    internal class SignalStrengthUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly int _modelNumber;
        private readonly int _signalStrength;

        public SignalStrengthUpdate(string deviceId, int modelNumber, int signalStrength)
        {
            _deviceId = deviceId;
            _modelNumber = modelNumber;
            _signalStrength = signalStrength;
        }

        public void Perform()
        {
            // Looked up by id and model number when performed. The strength is forwarded
            // unchanged.
            var robot = RobotProvider.Instance.GetRobot(_deviceId, _modelNumber);
            robot.ReceiveSignalStrengthUpdate(_signalStrength);
        }
    }
}
