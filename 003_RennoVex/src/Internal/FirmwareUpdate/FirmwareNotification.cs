/*
 * Firmware check and flash outcomes, internal because no access modifier is given.
 */
namespace RennoVex.Internal.FirmwareUpdate
{
	enum FirmwareNotification
	{
		NeedsUpdate = 0,
		UpToDate = 1,
		Success = 2,
	}
}
