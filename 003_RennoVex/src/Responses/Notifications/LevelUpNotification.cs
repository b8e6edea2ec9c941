using RennoVex.Utils;

namespace RennoVex.Responses.Notifications
{
    /// <summary>
    /// The robot reached a new level (0x0E): the level and the attribute points it now has, two
    /// bytes each.
    /// </summary>
    public class LevelUpNotification : Response
    {
        public LevelUpNotification(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (data.Length == 4)
            {
                CurrentLevel = BitUtils.ToUInt16(data, 0);
                CurrentAttributePoints = BitUtils.ToUInt16(data, 2);
            }
            else
            {
                DLog.Verbose("LevelUpNotification: data length is not what is expected");
            }
        }

        public ushort CurrentLevel { get; private set; }

        public ushort CurrentAttributePoints { get; private set; }
    }
}
