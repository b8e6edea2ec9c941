/*
 * On an OK code with exactly four bytes, reads the reply as a big-endian 32-bit CRC; otherwise the
 * CRC stays 0.
 */
using System;

namespace RennoVex.Responses
{
    public class FactoryConfigBlockCRCResponse : Response
    {
        public FactoryConfigBlockCRCResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (code == ResponseCode.Ok && data.Length == 4)
            {
                var arr = data;

                // Reversing on little-endian hosts makes ToUInt32 treat the first byte as most
                // significant, so 12 34 56 78 yields 0x12345678 on any host.
                if (BitConverter.IsLittleEndian)
                {
                    arr = new byte[data.Length];
                    for (int i = 0; i < data.Length; ++i)
                    {
                        arr[i] = data[data.Length - 1 - i];
                    }
                }

                this.FactoryConfigBlockCRC = BitConverter.ToUInt32(arr, 0);
            }
        }
        public ulong FactoryConfigBlockCRC { get; private set; }
    }
}
