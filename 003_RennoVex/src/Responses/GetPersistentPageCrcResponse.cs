using System;

namespace RennoVex.Responses
{
    public class GetPersistentPageCrcResponse : Response
    {
        public GetPersistentPageCrcResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // This is read in host byte order and is not checked against the code; data shorter
            // than four bytes leaves it 0.
            if (data == null || data.Length < 4)
                return;
            Crc = BitConverter.ToUInt32(data, 0);
        }

        public uint Crc { get; private set; }
    }
}
