namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    /// <summary>
    /// Encapsulates an RSSI received from the robot. The RSSI indicates
    /// the RSSI of the phone in regards to the connected robot. No native
    /// notification will move or change the state of the robot.
    /// </summary>
    internal class RemoteSignalStrengthUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly int _signalStrength;

        public RemoteSignalStrengthUpdate(string deviceId, int signalStrength)
        {
            _deviceId = deviceId;
            _signalStrength = signalStrength;
        }

        /// <summary>
        /// Looked up by id alone, unlike SignalStrengthUpdate, which also passes a model number.
        /// The value is forwarded unchanged.
        /// </summary>
        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId);
            robot.ReceiveRemoteSignalStrengthUpdate(_signalStrength);
        }
    }
}
