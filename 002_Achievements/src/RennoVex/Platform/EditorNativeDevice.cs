using RennoVex.Internal;
using RennoVex.Internal.Bridge;
using RennoVex.Internal.Mock;

namespace RennoVex.Platform
{
    /// <summary>
    /// The editor's link to a robot: it carries the packets to the SDK's mock robot, whose replies come
    /// back through the bridge, and sends the connection notifications a phone's native layer would.
    /// </summary>
    public class EditorNativeDevice : INativeDeviceBridge
    {
        private readonly MockNativeRobot _mockRobot;

        public EditorNativeDevice(string identifier)
        {
            _mockRobot = new MockNativeRobot(identifier);
            // Discovery has already reported the robot as connecting; the link then comes up.
            DispatchLinkUp();
        }

        public void WriteToNativeDevice(byte[] data)
        {
            _mockRobot.ReceiveData(data);
        }

        public void Connect()
        {
            _mockRobot.Connect();
            DispatchLinkUp();
        }

        public void Disconnect()
        {
            _mockRobot.Disconnect();
        }

        public string GetSerialNumber()
        {
            return _mockRobot.SerialNumber;
        }

        public void SetMaintainBackgroundConnection(bool value)
        {
        }

        public void SetRemoteSignalStrengthUpdateInterval(double updateInterval)
        {
        }

        private void DispatchLinkUp()
        {
            BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(_mockRobot.Identifier, _mockRobot.ModelNumber, (byte)NativeNotification.Connected));
            BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(_mockRobot.Identifier, _mockRobot.ModelNumber, (byte)NativeNotification.Online));
        }
    }
}
