namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to appending a fragment of an Oval program (02,83). Only its code is read.
    /// </summary>
    public class OvmAppendFragmentChunkToStreamResponse : Response
    {
        public OvmAppendFragmentChunkToStreamResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
