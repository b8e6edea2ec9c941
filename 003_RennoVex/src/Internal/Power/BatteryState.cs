/*
 * Byte battery levels; Unknown is 0, the enum's default value.
 */
namespace RennoVex.Internal.Power
{
	public enum BatteryState : byte
	{
		Unknown = 0x00,
		Charging = 0x01,
		Ok = 0x02,
		Low = 0x03,
		Critical = 0x04,
	}
}
