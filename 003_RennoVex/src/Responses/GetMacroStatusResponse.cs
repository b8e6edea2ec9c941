/*
 * Reads macro status from the reply bytes without checking the code: byte 0 is the macro id and
 * bytes 1–2 the command id; shorter replies leave both 0.
 */
using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Response from GetMacroStatus API
    /// </summary>
    public class GetMacroStatusResponse : Response
    {
        public int id;
        public int commandId;

        public GetMacroStatusResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (data == null || data.Length < 3)
                return;
            id = data[0];
            commandId = BitUtils.ToUInt16(data, 1);
        }
    }
}
