/*
 * Byte charger-placement states; Unknown is 0, the enum's default value.
 */
namespace RennoVex.Internal.Power
{
	public enum ChargerState : byte
	{
        Unknown = 0x00,
        OutOfCharger = 0x01,
        InCharger = 0x02,
	}
}
