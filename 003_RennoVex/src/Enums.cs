namespace RennoVex
{
    /// <summary>
    /// Which kinds of robot discovery looks for.
    /// </summary>
    public enum DiscoveryProtocol
    {
        All
    }

    /// <summary>
    /// How the platform picks the robot to connect to.
    /// </summary>
    public enum ConnectStrategyIdentifier
    {
    }

    /// <summary>
    /// The phone's Bluetooth state as the native plug-in reports it, by number.
    /// </summary>
    public enum BluetoothState
    {
        Unknown = 0,
        Resetting = 1,
        Unsupported = 2,
        Unauthorized = 3,
        Off = 4,
        POWERED_ON = 5
    }
}
