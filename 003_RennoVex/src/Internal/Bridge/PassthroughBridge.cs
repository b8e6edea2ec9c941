using RennoVex.Utils;

namespace RennoVex.Internal.Bridge
{
    /// <summary>
    /// The bridge in force while the application is in the background, when the behaviour's
    /// Update no longer runs: each update is performed as soon as it arrives.
    /// </summary>
    public class PassthroughBridge : IHighLevelBridge
    {
        public event ApplicationBackgroundStateChangedDelegate ApplicationBackgroundStateChanged;

        public void ReceiveBridgeUpdate(IBridgeUpdate update)
        {
            if (update == null)
            {
                DLog.Warn("PassthroughBridge: Encountered null bridge update. Skipping.");
                return;
            }
            update.Perform();
        }

        public void AssumeControl()
        {
            BridgeBase.Instance.SetHighLevelBridge(this);
        }
    }
}
