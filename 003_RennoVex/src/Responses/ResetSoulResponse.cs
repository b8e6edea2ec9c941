namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to resetting the soul (02,73). Only its code is read.
    /// </summary>
    public class ResetSoulResponse : Response
    {
        public ResetSoulResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
