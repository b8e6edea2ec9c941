/*
 * Typed reply that passes every argument to Response and adds no fields of its own.
 */
namespace RennoVex.Responses
{
    public class AppendFragmentResponse : Response
    {
        public AppendFragmentResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
