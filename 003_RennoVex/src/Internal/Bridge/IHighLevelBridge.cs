/*
 * High-level bridge: takes updates, assumes control, and reports when the app enters or leaves the
 * background.
 */
namespace RennoVex.Internal.Bridge
{
	public delegate void ApplicationBackgroundStateChangedDelegate (bool backgrounded);

	public interface IHighLevelBridge
	{
		event ApplicationBackgroundStateChangedDelegate ApplicationBackgroundStateChanged;

		void ReceiveBridgeUpdate (IBridgeUpdate update);

		void AssumeControl ();
	}
}
