namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to saving the persistent option flags (02,35). Only its code is read.
    /// </summary>
    public class SetPersistentOptionFlagsResponse : Response
    {
        public SetPersistentOptionFlagsResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
