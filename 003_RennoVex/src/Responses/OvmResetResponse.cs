namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to resetting the Oval machine (02,81). Only its code is read.
    /// </summary>
    public class OvmResetResponse : Response
    {
        public OvmResetResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
