namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to reinitializing the macro executive (02,54). Only its code is read.
    /// </summary>
    public class ReinitializeMacroExecutiveResponse : Response
    {
        public ReinitializeMacroExecutiveResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
