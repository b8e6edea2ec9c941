using RennoVex.Internal.Bridge.BridgeUpdate;
using RennoVex.Internal.Utils;

namespace RennoVex.Internal.Bridge.BridgeUpdate.ByteKeyValueShare
{
    //composes a message handler update event to be handled by the active ByteKeyValueShare class
    /// <summary>
    /// Encapsulates a data update received from a centralized or peripheral plugin instance. The specific
    /// plugin instance (be it a centralized or peripheral type is determined by the LeDeviceRole.
    /// </summary>
    internal class DataUpdate : IBridgeUpdate
    {
        private readonly RennoVex.ByteKeyValueShare.LeDeviceRole _destination;
        private readonly byte[] _data;

        public DataUpdate(RennoVex.ByteKeyValueShare.LeDeviceRole destination, byte[] data)
        {
            _destination = destination;
            _data = data;
        }

        public void Perform()
        {
            // The first byte is the message type and the rest is payload: {5, 10, 20} gives type 5
            // and payload {10, 20}. The array must hold at least one byte. A single byte yields an
            // empty payload, and an empty array throws here.
            byte dataType = _data[0];
            //create a new array 1 byte shorter and copy the data over (the data type is first byte)
            var bytes = new byte[_data.Length - 1];
            System.Array.Copy(_data, 1, bytes, 0, bytes.Length);

            //dispatch the data along to the message handler instance
            RennoVex.ByteKeyValueShare.Internal.MessageHandler.Instance.HandleInboundMessage(dataType, bytes, _destination);
        }
    }
}
