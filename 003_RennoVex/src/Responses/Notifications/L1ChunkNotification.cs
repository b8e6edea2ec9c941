using System.Text;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// One piece of a chunked level 1 diagnostics report (0x15), as ASCII text. A chunk without
    /// text ends the report.
    /// </summary>
    public class L1ChunkNotification : Response
    {
        public L1ChunkNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            IsTerminatingChunk = data.Length == 0;
            StringRepresentation = Encoding.ASCII.GetString(data);
        }

        public bool IsTerminatingChunk { get; private set; }

        public string StringRepresentation { get; private set; }
    }
}
