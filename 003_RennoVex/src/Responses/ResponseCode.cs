namespace RennoVex.Responses
{
	/// <summary>
	/// Codes up to 0x0B are shared; 0x31 to 0x35 come from the boot loader; 0xFF means timeout.
	/// </summary>
	public enum ResponseCode
	{
		// Shared
		Ok = 0x00,
		GeneralError = 0x01,
		ChecksumError = 0x02,
		FragmentError = 0x03,
		UnknownCommand = 0x04,
		UnsupportedCommand = 0x05,
		BadMessage = 0x06,
		InvalidParameter = 0x07,
		ExecutionError = 0x08,
		UnknownDevice = 0x09,
		RamBusy = 0x0A,
		IncorrectPassword = 0x0B,

		// Boot loader
		LowVoltage = 0x31,
		IllegalPageNumber = 0x32,
		FlashFailed = 0x33,
		MainAppCorrupt = 0x34,
		CommandReceiveTimeout = 0x35, // Timeout that occurs while waiting for a command to be sent in boot loader

		/// <summary>
		/// 0xFF is outside both ranges and marks a response that did not arrive in time.
		/// </summary>
		TimeoutError = 0xFF,
	}
}
