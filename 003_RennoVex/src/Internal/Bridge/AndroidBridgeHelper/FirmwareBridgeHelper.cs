/*
 * Holds the Java class name and method names of the native firmware bridge as constants, so every
 * caller uses one spelling. Nothing at compile time checks these strings against the Java class.
 */
namespace RennoVex.Internal.Bridge.AndroidBridgeHelper
{
	public static class FirmwareBridgeHelper
	{
		public const string Class = "com.ixdeno.firmware.unity.FirmwareBridge";

		public static class Method
		{
			public const string GetInstance = "getInstance";
			public const string CheckForFirmwareUpdate = "checkForUpdate";
			public const string FlashLatestImage = "flashLatestImage";
			public const string SetAccessCode = "setAccessCode";
			public const string SetLocalFirmwareVersioningUsingFilename = "setLocalFirmwareVersioningUsingFilename";
			public const string SetContext = "setContext";
			public const string GetUpdateVersion = "getUpdateVersion";
			public const string SetFirmwareServerRootUrl = "setFirmwareServerRootUrl";
		}
	}
}
