using System.Text;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to the SKU request (02,3A): the product code as ASCII, zero-padded.
    /// </summary>
    public class GetSkuResponse : Response
    {
        public GetSkuResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // Stays null when the robot has no SKU to give.
            if (IsOK)
            {
                SkuString = Encoding.ASCII.GetString(data).TrimEnd('\0');
            }
        }

        public string SkuString { get; private set; }
    }
}
