namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to submitting input to a running OrbBasic program (02,63). Only its code is read.
    /// </summary>
    public class SubmitInputResponse : Response
    {
        public SubmitInputResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
