using RennoVex.Internal.Power;

namespace RennoVex.Responses
{
    public class GetChargerStateResponse : Response
    {
        public GetChargerStateResponse(Robot sytavan, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd = null)
            : base(sytavan, code, seqNum, data, cmd)
        {
            // This reads the first byte even when the code is not OK, so empty data leaves the
            // states at their defaults.
            if (data == null || data.Length == 0)
                return;
            var bs = data[0];

            var s1 = bs >> 4;
            var s2 = bs & 0x0F;

            BatteryState = (BatteryState)(byte)s1;
            ChargerState = (ChargerState)(byte)s2;
        }

        /// <summary>
        /// State of the battery.
        /// </summary>
        public BatteryState BatteryState { get; private set; }

        /// <summary>
        /// If charger is connected and what state it is in. 
        /// </summary>
        public ChargerState ChargerState { get; private set; }
    }
}
