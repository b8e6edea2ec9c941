namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to appending the last chunk of an Oval program (02,80). Only its code is read.
    /// </summary>
    public class OvmAppendCompleteChunkToStreamResponse : Response
    {
        public OvmAppendCompleteChunkToStreamResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
