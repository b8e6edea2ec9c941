/// <summary>
/// Whether the phone can pay with Apple Pay. Only an iPhone's wallet can say so, through the native
/// plug-in; this build runs the editor path, where there is no wallet, so it is never enabled.
/// </summary>
public static class ApplePayHelper
{
	public static bool IsApplePayEnabled()
	{
		return false;
	}
}
