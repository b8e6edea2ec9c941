using System;
using RennoVex.Internal.OptionFlags;

namespace RennoVex.Internal.OptionFlags
{
	/// <summary>
	/// Values are kept only until the robot resets.
	/// </summary>
	[Flags]
	public enum TemporaryOptionFlag : ulong
	{
		/// <summary>
		/// While this flag is SET, the inactivity timeout will be disabled.
		/// The flag defaults as off (0), which allows the inactivity timeout to
		/// operate normally.
		/// </summary>
		DisableInactivityTimeout = 0x00000004,

		/// <summary>
		/// Stop driving when disconnected from the app.
		/// </summary>
		StopDrivingOnDisconnect = 0x00000001,

		/// <summary>
		/// Default flags set, all disabled.
		/// </summary>
		DefaultSettings = 0x00000000
	}
}
