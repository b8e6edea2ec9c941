namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to writing a persistent page (02,90). Only its code is read.
    /// </summary>
    public class WritePersistentPageResponse : Response
    {
        public WritePersistentPageResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
