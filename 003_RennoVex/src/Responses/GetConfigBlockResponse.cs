/*
 * Wraps a config block reply without parsing; the base Response keeps the code and data.
 */
namespace RennoVex.Responses
{
    public class GetConfigBlockResponse : Response
    {
        public GetConfigBlockResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
