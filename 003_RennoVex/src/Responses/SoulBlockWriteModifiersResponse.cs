namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to writing the soul's modifiers window (02,41). Only its code is read.
    /// </summary>
    public class SoulBlockWriteModifiersResponse : Response
    {
        public SoulBlockWriteModifiersResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
