using System;

namespace RennoVex.Internal.Macros
{
    /// <summary>
    /// 0xFF marks the temporary macro slot.
    /// </summary>
    public enum MacroId : byte {
        Temporary = 0xFF
    };

    /// <summary>
    /// Byte codes for raw motor modes inside a macro; Ignore leaves that motor's mode as it is.
    /// </summary>
    public enum MacroRawMotorMode : byte {
        Off = 0x00,
        Forward = 0x01,
        Reverse = 0x02,
        Brake = 0x03,
        Ignore = 0x04,
    }

    /// <summary>
    /// Every value carries bit 0x8000, so None is not zero; test with masks, not equality.
    /// </summary>
    [Flags]
    public enum MacroFlags {
        None =  0x8000,
        MotorControl =  0x8100,
        ExclusiveDrive =  0x8200,
        StopOnDisconnect =  0x8400,
        InhibitIfConnected =  0x8800,
        EndMarker =  0x9000,
        Stealth =  0xA000,
        Unkillable =  0xC000,
        /// <summary>
        /// Equals BypassSpeed, BypassBrightness and BypassShields combined (0x8001|0x8002|0x8004 =
        /// 0x8007).
        /// </summary>
        BypassLimits =  0x8007,
        BypassSpeed =  0x8001,
        BypassBrightness =  0x8002,
        BypassShields =  0x8004,
        /// <summary>
        /// The game's flags for its temporary macros, on the bits the flags above leave free: play
        /// the macro once saved, reset the robot's state when it is aborted, clean up after it ends,
        /// and keep it only until the robot sleeps.
        /// </summary>
        Play =  0x8008,
        ResetOnAbort =  0x8010,
        Cleanup =  0x8020,
        TEMPORARY_VOLATILE =  0x8040,
    }
}
