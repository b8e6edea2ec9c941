namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to setting auto-reconnect (00,12). Only its code is read.
    /// </summary>
    public class SetAutoReconnectResponse : Response
    {
        public SetAutoReconnectResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
