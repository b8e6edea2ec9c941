/*
 * Reads from a reply how many cores the robot holds after a grant, and only once the reply is OK
 * and its length has been checked.
 */
using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to granting cores (02,4B): the robot's cores afterwards, four bytes.
    /// </summary>
    public class GrantCoresResponse : Response
    {
        public GrantCoresResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // Any other payload length, or a reply that is not OK, leaves CoresRemaining at 0.
            if (IsOK && data.Length == 4)
            {
                CoresRemaining = BitUtils.ToUInt32(data, 0);
            }
            else
            {
                DLog.Verbose("GrantCoresResponse: data length is not what is expected");
            }
        }

        public uint CoresRemaining { get; private set; }
    }
}
