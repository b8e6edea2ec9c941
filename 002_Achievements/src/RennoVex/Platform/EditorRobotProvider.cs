using RennoVex.Utils;

namespace RennoVex.Platform
{
    /// <summary>
    /// Robot provider for the Unity editor, where there is no radio: discovery finds the SDK's mock
    /// robot, which then connects on its own through EditorNativeDevice.
    /// </summary>
    public class EditorRobotProvider : RobotProvider
    {
        private bool _discovering;

        public override bool StartDiscovery(DiscoveryProtocol protocol)
        {
            if(!base.StartDiscovery(protocol))
            {
                return false;
            }

            // One mock robot per discovery run, however often discovery is asked to start.
            if(!_discovering)
            {
                DLog.Verbose("Editor discovery found a mock robot");
                _discovering = true;
                ConnectNewMockRobot();
            }
            return true;
        }

        public override void StopDiscovery(DiscoveryProtocol protocol)
        {
            _discovering = false;
        }

        public override bool IsBluetoothEnabled()
        {
            return true;
        }

        public override bool IsBluetoothSupported()
        {
            return true;
        }

        public override void SetMaxConnectedRobots(DiscoveryProtocol protocol, int max)
        {
        }

        public override void ConnectToRobotWithName(string name)
        {
        }

        public override void SetConnectionStrategy(ConnectStrategyIdentifier identifier)
        {
        }

        public override void SetRadioDescriptor(RadioDescriptorIdentifier identifier)
        {
        }

        public override void SetProximitySignalStrengthThreshold(float threshold)
        {
        }

        public override void SetRobotNameToConnect(string name)
        {
        }
    }
}
