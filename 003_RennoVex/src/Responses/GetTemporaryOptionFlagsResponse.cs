/*
 * Turns the reply to the temporary option flags request into a TemporaryOptionFlags value, built
 * only when the reply is OK and carries exactly four bytes.
 */
using RennoVex.Internal.OptionFlags;
using RennoVex.Utils;

namespace RennoVex.Responses
{
    public class GetTemporaryOptionFlagsResponse : Response
    {
        public readonly TemporaryOptionFlags TemporaryOptionFlags;

        public GetTemporaryOptionFlagsResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // Like the persistent flags: four bytes, or null flags on any other reply.
            if (IsOK && data.Length == 4)
            {
                var index = 0;
                // ConvertTo64Bit reads four bytes starting at index 0 into one value, which is
                // cast straight to the flag enum.
                TemporaryOptionFlags = new TemporaryOptionFlags((TemporaryOptionFlag)BitUtils.ConvertTo64Bit(data, ref index, 4));
            }
            else
            {
                DLog.Verbose("Temporary Option Flags data length is not what is expected");
            }
        }
    }
}
