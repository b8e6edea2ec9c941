namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    /// <summary>
    /// Encapsulates some raw data received from a robot. The data must still be processed into
    /// async responses in order to provide a high-level response.
    /// </summary>
    internal class ResponseUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly byte[] _data;

        public ResponseUpdate(string deviceId, byte[] data)
        {
            _deviceId = deviceId;
            // The caller's array is kept by reference, not copied, so changes made to it before
            // Perform are seen.
            _data = data;
        }

        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId);
            robot.ReceiveData(_data);
        }

        /// <summary>
        /// Shown in BridgeSwitcher's transfer log. The byte array formats as its type name, so only
        /// the device id tells updates apart.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Response update[{0}, {1}]", _deviceId, _data);
        }
    }
}
