using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to the stash hash request (02,84): one four-byte hash per stash, in stash order.
    /// </summary>
    public class OvalGetStashHashesResponse : Response
    {
        public OvalGetStashHashesResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // A failed reply gives no hashes, so every stash id is out of range.
            HashCodes = new uint[IsOK ? data.Length / 4 : 0];
            for (int i = 0; i < HashCodes.Length; i++)
            {
                HashCodes[i] = BitUtils.ToUInt32(data, i * 4);
            }
        }

        public uint[] HashCodes { get; private set; }
    }
}
