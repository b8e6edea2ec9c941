/*
 * Native per-device link: connect, disconnect, raw byte writes, serial number lookup, and settings
 * for background connection and signal-strength updates.
 */
namespace RennoVex.Internal
{
    public interface INativeDeviceBridge
    {
        void WriteToNativeDevice(byte[] data);
        void Connect();
        void Disconnect();
        string GetSerialNumber();
        void SetMaintainBackgroundConnection(bool value);
        void SetRemoteSignalStrengthUpdateInterval(double updateInterval);
    }
}
