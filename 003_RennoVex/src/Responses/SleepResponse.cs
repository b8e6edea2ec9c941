namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to the sleep command (00,22). Only its code is read.
    /// </summary>
    public class SleepResponse : Response
    {
        public SleepResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
