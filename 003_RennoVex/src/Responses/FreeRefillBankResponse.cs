/*
 * On an OK code with four data bytes, stores the remaining count from the reply and the bank type
 * from the request's first byte.
 */
using System;
using RennoVex.Utils;

namespace RennoVex.Responses
{
    public class FreeRefillBankResponse : Response
    {
        public UInt32 remainingCoresAfterRefill;
        public byte bankType;

        public FreeRefillBankResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (IsOK)
            {
                if (data.Length == 4) {
                    int index = 0;
                    remainingCoresAfterRefill = BitUtils.ConvertTo32Bit(data, ref index, 4, false);
                    bankType = cmd.Data[0];
                }
                else
                {
                    DLog.Verbose("Free Refill Bank Response Length Not What Expected");
                }
            }
        }

        /// <summary>
        /// Type 0 is boost and 1 is shields; an unparsed reply leaves bankType 0, so isBoost
        /// returns true.
        /// </summary>
        public bool isBoost() { return bankType == 0; }
        public bool isShields() { return bankType == 1; }
    }
}
