namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to the temperature request (02,16). Only its code is read.
    /// </summary>
    public class GetTemperatureResponse : Response
    {
        public GetTemperatureResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
        }
    }
}
