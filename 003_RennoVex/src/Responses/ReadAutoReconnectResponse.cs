using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to reading auto-reconnect (00,13): an on/off byte, then the seconds to wait.
    /// </summary>
    public class ReadAutoReconnectResponse : Response
    {
        public ReadAutoReconnectResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // Off with no delay when the robot did not answer with both bytes.
            if (IsOK && data.Length >= 2)
            {
                IsOn = data[0] != 0;
                Time = data[1];
            }
            else
            {
                DLog.Verbose("Auto reconnect data length is not what is expected");
            }
        }

        public bool IsOn { get; private set; }

        public byte Time { get; private set; }
    }
}
