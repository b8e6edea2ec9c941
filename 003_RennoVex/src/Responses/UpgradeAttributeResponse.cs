using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to upgrading an attribute (02,4D): the attribute's new level and the attribute points
    /// left, two bytes each. The attribute (its SoulAttributeType) is the request's byte after
    /// the password.
    /// </summary>
    public class UpgradeAttributeResponse : Response
    {
        public UpgradeAttributeResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            AttributeId = cmd.Data[4];
            if (IsOK && data.Length == 4)
            {
                AttributeLevel = BitUtils.ToUInt16(data, 0);
                AttributePoints = BitUtils.ToUInt16(data, 2);
            }
            else
            {
                DLog.Verbose("UpgradeAttributeResponse: data length is not what is expected");
            }
        }

        public byte AttributeId { get; private set; }

        public ushort AttributeLevel { get; private set; }

        public ushort AttributePoints { get; private set; }
    }
}
