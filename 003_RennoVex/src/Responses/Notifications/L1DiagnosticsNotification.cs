using System.Text;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The level 1 diagnostics report in one piece (0x02), as ASCII text.
    /// </summary>
    public class L1DiagnosticsNotification : Response
    {
        public L1DiagnosticsNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            L1Diagnostics = Encoding.ASCII.GetString(data);
        }

        public string L1Diagnostics { get; private set; }
    }
}
