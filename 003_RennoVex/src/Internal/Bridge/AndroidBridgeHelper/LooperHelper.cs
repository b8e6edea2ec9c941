/*
 * Names Android's Looper.prepare, which sets up a message loop for the current thread.
 */
namespace RennoVex.Internal.Bridge.AndroidBridgeHelper
{
	public static class LooperHelper
	{
		public const string Class = "android.os.Looper";

		public static class Method
		{
			public const string Prepare = "prepare";
		}
	}
}
