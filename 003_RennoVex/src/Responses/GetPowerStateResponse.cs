/*
 * On an OK code, unpacks the reply into a new PowerState: version byte, battery state byte, then
 * three 16-bit values for voltage, charge count and awake time, stamped with the parse time in
 * UTC; other codes leave PowerState null.
 */
using System;
using RennoVex.Internal.Power;
using RennoVex.Utils;

namespace RennoVex.Responses
{
    public class GetPowerStateResponse
        : Response
    {
        public GetPowerStateResponse(
            Robot sytavan,
            ResponseCode code,
            byte seqNum,
            byte[] data,
            DeviceMessage cmd = null)
            : base(sytavan, code, seqNum, data, cmd)
        {
            if (IsOK)
            {
                var index = 0;

                PowerState = new PowerState();
                PowerState.Version = data[index++];
                PowerState.BatteryState = (BatteryState)data[index++];
                // Voltage arrives in hundredths of a volt, so a raw 412 becomes 4.12.
                PowerState.Voltage = BitUtils.ConvertTo16Bit(data, ref index, false) / 100f;
                PowerState.NumberCharges = BitUtils.ConvertTo16Bit(data, ref index, false);
                PowerState.AwakeTime = BitUtils.ConvertTo16Bit(data, ref index, false);
                PowerState.SampleTime = DateTime.UtcNow;

                // Unknown versions are still parsed with the version 1 layout.
                if (PowerState.Version != 1)
                {
                    DLog.Warn("Invalid PowerStateResponse version: v" + PowerState.Version + " Parsing as v1");
                }
            }
        }

        public PowerState PowerState { get; private set; }
    }
}
