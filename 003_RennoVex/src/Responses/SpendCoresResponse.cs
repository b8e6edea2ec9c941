/*
 * Decodes the spend-cores reply: only an Ok reply of exactly four bytes sets CoresRemaining, read
 * big-endian.
 */
using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to spending cores (02,71): the robot's cores afterwards, four bytes.
    /// </summary>
    public class SpendCoresResponse : Response
    {
        public SpendCoresResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // Any other reply, including a failure code, is logged and leaves CoresRemaining at 0.
            if (IsOK && data.Length == 4)
            {
                // For example, {0x00, 0x00, 0x01, 0x02} gives 258.
                CoresRemaining = BitUtils.ToUInt32(data, 0);
            }
            else
            {
                DLog.Verbose("SpendCoresResponse: data length is not what is expected");
            }
        }

        public uint CoresRemaining { get; private set; }
    }
}
