/*
 * Reads a one-byte notification as the fraction of progress to the next level.
 */
using RennoVex.Utils;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// Progress towards the next level (0x10): one byte, 0 to 255 mapped to 0 to 1.
    /// </summary>
    public class ExperienceUpdateNotification : Response
    {
        public readonly float CurrentXpPercentage;

        public ExperienceUpdateNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            // Any other length, or a reply that is not OK, leaves CurrentXpPercentage at 0.
            if (IsOK && data.Length == 1)
            {
                // For example, 51 / 255 gives 0.2, and 255 gives 1.
                CurrentXpPercentage = ((float)data[0]) / byte.MaxValue;
            }
            else
            {
                DLog.Verbose("ExperienceUpdateNotification: data length is not what is expected");
            }
        }
    }
}
