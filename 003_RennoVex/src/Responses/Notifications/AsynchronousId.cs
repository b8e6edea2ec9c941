/*
 * Ids for asynchronous robot messages, numbered without gaps from 0x01 to 0x15. No member is 0, so
 * an unset or default value matches none of them.
 */
namespace RennoVex.Responses.Notifications
{
	public enum AsynchronousId
	{
		PowerNotification = 0x01,
		Level1DiagnosticResponse = 0x02,
		SensorDataStreaming = 0x03,
		ConfigBlockContents = 0x04,
		PreSleepWarning = 0x05,
		MacroMarker = 0x06,
		CollisionDetected = 0x07,
		OrbBASICPrintMessage = 0x08,
		OrbBASICErrorMessageASCII = 0x09,
		OrbBASICErrorMessageBinary = 0x0A,
		SelfLevelResult = 0x0B,
		GyroAxisLimitExceeded = 0x0C,
		SytavanSoulData = 0x0D,
		LevelUpNotification = 0x0E,
		ShieldDamageNotification = 0x0F,
		XPUpdateNotification = 0x10,
        BoostUpdateNotification = 0x11,
        OVMErrorNotification = 0x12,
        OVMAsynchronousMessage = 0x13,
		GoingToSleepNotification = 0x14,
		Level1DiagnosticsChunk = 0x15
	}
}
