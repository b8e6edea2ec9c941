using System;

namespace RennoVex.Internal.OptionFlags
{
	/// <summary>
	/// Stored on the robot, so changes persist between sessions.
	/// </summary>
	[Flags]
	public enum PersistentOptionFlag : ulong
	{
		/// <summary>
		/// Enable this to prevent the sleep timer from being engaged when
		/// the robot is on the charger.
		/// </summary>
		EnablePreventSleepInCharger = 0x00000001,

		/// <summary>
		/// Enable vector drive.
		/// </summary>
		EnableVectorDrive = 0x00000002,

		/// <summary>
		/// Disable self leveling while being charged.
		/// </summary>
		DisableSelfLevelInCharger = 0x00000004,

		/// <summary>
		/// Toggle for the persistent tail light on the Ollie.
		/// </summary>
		EnablePersistentTailLight = 0x00000008,

		/// <summary>
		/// Enable countdown originally at 600 seconds for motion timeout.
		/// </summary>
		EnableMotionTimeout = 0x00000010,

		/// <summary>
		/// Robot will enter retail demo mode allowing a customer to try the toy before
		/// it is unboxed.
		/// </summary>
		EnableRetailDemoMode = 0x00000020,

		/// <summary>
		///  Enable this to have the robot wake up to a detected bump.
		/// </summary>
		EnableDoubleTapAwakeSensitivityLight = 0x00000040,

		/// <summary>
		/// Enable this to have the robot wake up to a hard detected bump.
		/// </summary>
		EnableDoubleTapAwakeSensitivityHeavy = 0x00000080,

		/// <summary>
		/// Require a status response be sent when it receives a new/updated
		/// gyro drifting limit state.
		/// </summary>
		EnableGyroMaxExceededAsync = 0x00000100,

		/// <summary>
		/// Toggles use of soul or not.
		/// </summary>
		EnableSoul = 0x00000200,

		/// <summary>
		/// Default flags used for a robot not being retail demoed and including vector drive,
		/// double taps and gyro limit notifications.
		/// </summary>
		DefaultSettings = RennoVex.Internal.OptionFlags.PersistentOptionFlag.EnableVectorDrive | 
		RennoVex.Internal.OptionFlags.PersistentOptionFlag.EnableDoubleTapAwakeSensitivityLight |
		RennoVex.Internal.OptionFlags.PersistentOptionFlag.EnableGyroMaxExceededAsync,
	}
}
