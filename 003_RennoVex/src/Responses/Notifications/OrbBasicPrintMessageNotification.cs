using System.Text;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// A line an OrbBasic program printed (0x08), as ASCII text.
    /// </summary>
    public class OrbBasicPrintMessageNotification : Response
    {
        public OrbBasicPrintMessageNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            Message = Encoding.ASCII.GetString(data);
        }

        public string Message { get; private set; }
    }
}
