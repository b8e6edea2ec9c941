namespace RennoVex.Internal.Bridge
{
    /// <summary>
    /// Passes on the phone's Bluetooth state each time the native plug-in reports it.
    /// </summary>
    public static class BluetoothStateMonitor
    {
        public delegate void BluetoothStateReceivedDelegate(BluetoothState state);

        public static event BluetoothStateReceivedDelegate BluetoothStateReceived;

        internal static void ReceiveBluetoothState(BluetoothState state)
        {
            var handler = BluetoothStateReceived;
            if (handler != null) handler(state);
        }
    }
}
