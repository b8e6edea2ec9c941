using System;

namespace RennoVex.Responses
{
    /// <summary>
    /// A reply to a command, or an asynchronous notification (which always carries Ok), as the
    /// command session decoded it. The reply types derive from this and decode Data.
    /// </summary>
    public class Response
    {
        public Response(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
        {
            ResponseCode = code;
            SequenceNumber = seqNum;
            Data = data;
            Command = cmd;
        }

        public ResponseCode ResponseCode { get; private set; }

        public byte SequenceNumber { get; private set; }

        public byte[] Data { get; private set; }

        /// <summary>
        /// The message this replies to; null for notifications and for replies nobody waits for.
        /// </summary>
        public DeviceMessage Command { get; private set; }

        public bool IsOK
        {
            get { return ResponseCode == ResponseCode.Ok; }
        }

        public override string ToString()
        {
            return string.Format("[{0}: {1}, Seq={2}, Data={3}, Command={4}]", GetType().Name, ResponseCode, SequenceNumber,
                Data == null ? "" : BitConverter.ToString(Data), Command);
        }
    }
}
