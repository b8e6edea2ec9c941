using RennoVex.Internal.Version;
using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to the versioning request (00,02): ten bytes, one per field of Versioning in its
    /// constructor's order.
    /// </summary>
    public class GetVersioningResponse : Response
    {
        public readonly Versioning Versioning;

        public GetVersioningResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // On a failed reply or a short payload Versioning stays null.
            if (IsOK && data.Length >= 10)
            {
                Versioning = new Versioning(data[0], data[1], data[2], data[3], data[4], data[5], data[6], data[7], data[8], data[9]);
            }
            else
            {
                DLog.Verbose("Versioning data length is not what is expected");
            }
        }
    }
}
