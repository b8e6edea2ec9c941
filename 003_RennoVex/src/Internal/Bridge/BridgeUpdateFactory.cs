using RennoVex.Internal.Bridge.BridgeUpdate;
using RennoVex.Internal.Bridge.BridgeUpdate.ByteKeyValueShare;
using RennoVex.Internal.Bridge.BridgeUpdate.FirmwareBridge;
using RennoVex.Internal.FirmwareUpdate;
using RennoVex.Utils;

namespace RennoVex.Internal.Bridge
{
    //NEVER PASS BRIDGE UPDATES TO ANOTHER BRIDGE! CREATE NEW UPDATES ON THAT BRIDGE
    /// <summary>
    /// Static methods for creating bridge updates. The purpose of this class
    /// is to eliminate the need for the bridge base to take a dependency on the bridge update 
    /// types.
    /// </summary>
    public static class BridgeUpdateFactory
    {
        public static IBridgeUpdate CreateResponseUpdate(string robotId, byte[] data)
        {
            return new ResponseUpdate(robotId, data);
        }

        /// <summary>
        /// A reply the native plug-in has already parsed; see NativeResponseUpdate.
        /// </summary>
        public static IBridgeUpdate CreateResponseUpdate(string robotId, byte code, byte did, byte cid, byte[] data)
        {
            return new NativeResponseUpdate(robotId, code, new DeviceCommandId(did, cid), data);
        }

        /// <summary>
        /// An asynchronous message the native plug-in has already parsed. The command byte is its
        /// asynchronous id; it is packed again as a notification packet.
        /// </summary>
        public static IBridgeUpdate CreateAsyncUpdate(string robotId, byte did, byte cid, byte[] data)
        {
            return new ResponseUpdate(robotId, RobotCommandProcessorSession.PacketForNotification(cid, data));
        }

        public static IBridgeUpdate CreateBluetoothStateUpdate(BluetoothState state)
        {
            return new BluetoothStateUpdate(state);
        }

        public static IBridgeUpdate CreateNotificationUpdate(string robotId, int modelNumber, byte notification)
        {
            // Qualified because the firmware namespace has its own NotificationUpdate. The byte is
            // cast unchecked, so an unknown value becomes an unnamed NativeNotification.
            return new BridgeUpdate.NotificationUpdate(robotId, modelNumber, (NativeNotification)notification);
        }

        public static IBridgeUpdate CreateSignalStrengthUpdate(string robotId, int modelNumber, int signalStrength)
        {
            return new SignalStrengthUpdate(robotId, modelNumber, signalStrength);
        }

        public static IBridgeUpdate CreateRemoteSignalStrengthUpdate(string robotId, int signalStrength)
        {
            return new RemoteSignalStrengthUpdate(robotId, signalStrength);
        }

        public static IBridgeUpdate CreateByteKeyValueShareConnectionStateUpdate(byte destination, byte state)
        {
            // Both bytes are cast unchecked. An unknown destination is caught in
            // ConnectionStateUpdate.Perform, which logs it and does nothing.
            return new ConnectionStateUpdate((ByteKeyValueShare.LeDeviceRole)destination, (ByteKeyValueShare.ConnectionState)state);
        }

        public static IBridgeUpdate CreateByteKeyValueShareDataUpdate(byte destination, byte[] data)
        {
            // The data must start with a type byte; DataUpdate.Perform splits it off.
            return new DataUpdate((ByteKeyValueShare.LeDeviceRole)destination, data);
        }

        public static IBridgeUpdate CreateApplicationBackgroundUpdate(bool pause)
        {
            // Dispatch hands this update to BridgeSwitcher instead of a queue.
            return new ApplicationBackgroundStateChangedUpdate(pause);
        }

        public static IBridgeUpdate CreateFirmwareNotificationUpdate(string robotId, byte notification)
        {
            return new BridgeUpdate.FirmwareBridge.NotificationUpdate(robotId, (FirmwareNotification)notification);
        }

        public static IBridgeUpdate CreateFirmwareProgressUpdate(string robotId, float progress)
        {
            return new ProgressUpdate(robotId, progress);
        }

        public static IBridgeUpdate CreateFirmwareErrorUpdate(string robotIdString, byte errorCode)
        {
            // Unchecked cast, so an unknown code becomes an unnamed FirmwareError.
            return new ErrorUpdate(robotIdString, (FirmwareError)errorCode);
        }
    }
}
