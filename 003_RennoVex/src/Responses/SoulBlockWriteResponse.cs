namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to writing the whole soul block (02,47). Only its code is read.
    /// </summary>
    public class SoulBlockWriteResponse : Response
    {
        public SoulBlockWriteResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
