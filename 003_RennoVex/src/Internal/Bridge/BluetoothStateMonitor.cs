namespace RennoVex.Internal.Bridge
{
    /// <summary>
    /// Passes on the phone's Bluetooth state each time the native plug-in reports it.
    /// </summary>
    public static class BluetoothStateMonitor
    {
        public delegate void BluetoothStateReceivedDelegate(BluetoothState state);

        public static event BluetoothStateReceivedDelegate BluetoothStateReceived;

        /// <summary>
        /// Asks for the current state. There is no native call for it, so the provider's view is
        /// reported, through the bridge like a native report, and arrives on a later frame.
        /// </summary>
        public static void RequestBluetoothState()
        {
            var provider = RobotProvider.Instance;
            var state = !provider.IsBluetoothSupported() ? BluetoothState.Unsupported
                : provider.IsBluetoothEnabled() ? BluetoothState.POWERED_ON : BluetoothState.Off;
            BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateBluetoothStateUpdate(state));
        }

        internal static void ReceiveBluetoothState(BluetoothState state)
        {
            var handler = BluetoothStateReceived;
            if (handler != null) handler(state);
        }
    }
}
