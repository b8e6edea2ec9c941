namespace RennoVex.Internal.FirmwareUpdate
{
	/// <summary>
	/// Codes 129 and up match bootloader failures; lower codes are errors on the phone side.
	/// </summary>
	public enum FirmwareError
	{
		/// <summary>
		/// Firmware error is not known.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// The phone is currently updating and cannot initiate another firmware check.
		/// </summary>
		AlreadyCheckingForUpdate = 1,
		/// <summary>
		/// There was no firmware image to be sent to the robot.
		/// </summary>
		NoImage = 6,
		/// <summary>
		/// Did not receive a response from the robot for five minutes.
		/// </summary>
		ResponseTimeoutCountExceeded = 129,
		/// <summary>
		/// Robot power is low.  Firmware cannot be updated when robot battery power is in critical state.
		/// </summary>
		PowerLow = 130,
		/// <summary>
		/// The chunk was received out-of-order, somewhere in the middle.
		/// </summary>
		PageIllegal = 131,
		/// <summary>
		/// The device was unable to flash the memory from the ram.
		/// </summary>
		FlashFailed = 132,
		/// <summary>
		/// The device's firmware is corrupted. Its main app is corrupted and will attempt to relaunch the main app.
		/// </summary>
		MainAppCorrupt = 133,
		/// <summary>
		/// Firmware size size is not equal to expected size.
		/// </summary>
		InvalidFirmwareSize = 134,
		/// <summary>
		/// The update is in process again and the phone is currently updating.
		/// </summary>
		AlreadyUploading = 135
	}
}
