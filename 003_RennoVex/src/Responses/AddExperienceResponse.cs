/*
 * Reads a one-byte reply as XP progress scaled to 0–1 by dividing by 255; any other length or a
 * non-OK reply logs and leaves the value at 0.
 */
using RennoVex.Utils;

namespace RennoVex.Responses
{
    public class AddExperienceResponse: Response
    {
        public readonly float CurrentXpPercentage;
        
        public AddExperienceResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd) : base(robot, code, seqNum, data, cmd)
        {
            if (IsOK && data.Length == 1)
            {
                // Example: byte 51 gives 51/255 = 0.2.
                CurrentXpPercentage = ((float)data[0]) / byte.MaxValue;
            }
            else
            {
                DLog.Verbose("Error setting added experience update value from response. Length mismatch.");
            }
        }
    }
}
