/*
 * Supplies robot power state by identifier. ReadPowerState ignores its identifier and always
 * returns a fresh default, and WritePowerState does nothing with its arguments.
 */
using System;
using System.IO;
using RennoVex.Internal.Power;
using RennoVex.Utils;

namespace RennoVex.Internal.Persistence
{
    /// <summary>
    /// Helper class for persisting information about the internal power state between system
    /// start/stop events.
    /// </summary>
    public class PowerStateInPlayerPrefs
    {

        public PowerStateInPlayerPrefs() {
        }

        private string getFilename(string uuid) {
            return Path.Combine(UnityEngine.Application.persistentDataPath, uuid + ".PowerState");
        }

        public PowerState ReadPowerState(string uuid)
        {
            return DefaultPowerState ();
        }

        private PowerState DefaultPowerState()
        {
            DLog.Info ("New Sytavan Power State");

            // The default has an Unknown battery state and a UTC sample time taken at the moment
            // of the call. Every other field keeps its zero value.
            return new PowerState (){ BatteryState=BatteryState.Unknown, SampleTime = DateTime.UtcNow};
        }

        public void WritePowerState(string uuid, PowerState state)
        {
        }
    }
}
