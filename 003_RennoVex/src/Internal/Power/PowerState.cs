/*
 * Serializable snapshot of a robot's power readings. It includes a clamped linear mapping from
 * voltage to a battery fraction between 0 and 1.
 */
using System;

namespace RennoVex.Internal.Power
{
    //
    // internal power state for sytavan
    //
    [Serializable]
    public class PowerState
    {
        public byte Version { get; set; }

        public BatteryState BatteryState { get; set; }

        public float Voltage { get; set; }

        public ushort NumberCharges { get; set; }

        public ushort AwakeTime { get; set; }

        public DateTime SampleTime { get; set; }

        public float GetBatteryPercent()
        {
            // At 7.0 V, 0.454545 × 7 − 2.7727 ≈ 0.41. The line reaches 0 near 6.1 V and 1 near 8.3
            // V, and values beyond those are clamped below.
            float batteryPercent = 0.454545f * Voltage - 2.77272727f;
            if (batteryPercent > 1.0f) batteryPercent = 1.0f;
            if (batteryPercent < 0f) batteryPercent = 0f;
            return batteryPercent;
        }

        public override string ToString ()
        {
            return string.Format ("[PowerState: {0} v={1} nc={2} a={3} ts={4}]", BatteryState, Voltage, NumberCharges, AwakeTime, SampleTime);
        }
    }
}
