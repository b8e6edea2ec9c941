namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    /// <summary>
    /// A reply that the native plug-in has already taken apart into code, command and data. It
    /// is packed again as the reply to a message of the robot's still waiting on that command,
    /// and received like any other reply.
    /// </summary>
    internal class NativeResponseUpdate : IBridgeUpdate
    {
        private readonly string _deviceId;
        private readonly byte _code;
        private readonly DeviceCommandId _dci;
        private readonly byte[] _data;

        public NativeResponseUpdate(string deviceId, byte code, DeviceCommandId dci, byte[] data)
        {
            _deviceId = deviceId;
            _code = code;
            _dci = dci;
            _data = data;
        }

        public void Perform()
        {
            var robot = RobotProvider.Instance.GetRobot(_deviceId);
            robot.ReceiveData(RobotCommandProcessorSession.PacketForParsedReply(robot, _code, _dci, _data));
        }
    }
}
