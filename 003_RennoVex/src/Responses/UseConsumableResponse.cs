using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Reply to using a consumable (02,4A): how many of it remain, one byte. The consumable's id
    /// comes from the request, as for BuyConsumableResponse.
    /// </summary>
    public class UseConsumableResponse : Response
    {
        public UseConsumableResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            Id = cmd.Data[0];
            if (IsOK && data.Length == 1)
            {
                QuantityRemaining = data[0];
            }
            else
            {
                DLog.Verbose("UseConsumableResponse: data length is not what is expected");
            }
        }

        public byte Id { get; private set; }

        public byte QuantityRemaining { get; private set; }
    }
}
