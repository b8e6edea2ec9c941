namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The Oval machine hit a runtime error (0x12).
    /// </summary>
    public class OvmRuntimeExceptionNotification : Response
    {
        public OvmRuntimeExceptionNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
