/*
 * Carries one Bluetooth state through the bridge, and Perform hands it to BluetoothStateMonitor's
 * subscribers whenever the bridge runs it.
 */
namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    internal class BluetoothStateUpdate : IBridgeUpdate
    {
        private readonly BluetoothState _state;

        public BluetoothStateUpdate(BluetoothState state)
        {
            _state = state;
        }

        public void Perform()
        {
            BluetoothStateMonitor.ReceiveBluetoothState(_state);
        }
    }
}
