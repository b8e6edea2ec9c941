using System;
using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to refilling the boost or shield bank for cores (02,48): the cores left. The bank
    /// refilled is the request's first byte, 0 for boost and 1 for shields.
    /// </summary>
    public class RefillBankResponse : Response
    {
        public UInt32 remainingCoresAfterRefill;
        public byte bankType;

        public RefillBankResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (IsOK)
            {
                if (data.Length == 4)
                {
                    int index = 0;
                    remainingCoresAfterRefill = BitUtils.ConvertTo32Bit(data, ref index, 4, false);
                    bankType = cmd.Data[0];
                }
                else
                {
                    DLog.Verbose("Refill Bank Response Length Not What Expected");
                }
            }
        }

        public bool isBoost() { return bankType == 0; }
        public bool isShields() { return bankType == 1; }
    }
}
