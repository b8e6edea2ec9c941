/*
 * On an OK code with exactly four data bytes, converts them to one 64-bit flag value and wraps it
 * as a single-element PersistentOptionFlags; any other reply only logs, leaving the field at its
 * default.
 */
using RennoVex.Internal.OptionFlags;
using RennoVex.Utils;

namespace RennoVex.Responses
{
    public class GetPersistentOptionFlagsResponse : Response
    {
        #region Fields

        public readonly PersistentOptionFlags PersistentOptionFlags;

        #endregion Fields

        #region Constructors

        public GetPersistentOptionFlagsResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data,
            DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // A non-OK code logs the same length message as a wrong-sized reply.
            if (IsOK && data.Length == 4)
            {
                var index = 0;
                PersistentOptionFlags =
                    new PersistentOptionFlags(new PersistentOptionFlag[]
                    {(PersistentOptionFlag) BitUtils.ConvertTo64Bit(data, ref index, 4)});
            }
            else
            {
                DLog.Verbose("Persistent Option Flags data length is not what is expected");
            }
        }

        #endregion Constructors
    }
}
