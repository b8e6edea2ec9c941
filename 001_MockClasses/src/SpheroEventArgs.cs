/*
 * Event payloads for device connection, disconnection, failure, firmware-update need and Bluetooth
 * state; the disconnected and failed payloads carry no data and only signal that the event
 * happened.
 */
using System;
using RennoVex;

public class ConnectedEventArgs : EventArgs
{
    public string Name { get; set; }
    public string ColorName { get; set; }
    public string UniqueId { get; set; }
    public Sytavan Sphero { get; set; }
}

public class DisconnectedEventArgs : EventArgs
{
}

public class FailedEventArgs : EventArgs
{
}

public class NeedFirmwareUpdateEventArgs : EventArgs
{
    public RennoVex.Sytavan Sphero { get; set; }
}

public class BluetoothStateEventArgs : EventArgs
{
    public BluetoothState State { get; set; }
}
