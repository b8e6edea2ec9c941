using System;

namespace RennoVex.ByteKeyValueShare
{
    /// <summary>
    /// Raised when the link between central and peripheral changes state.
    /// </summary>
    public class LinkStateChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raised when a key/value message arrives over the link.
    /// </summary>
    public class ReceivedMessageEventArgs : EventArgs
    {
    }
}
