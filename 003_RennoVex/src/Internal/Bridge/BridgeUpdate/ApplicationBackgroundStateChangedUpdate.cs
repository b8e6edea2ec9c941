using RennoVex.Utils;

namespace RennoVex.Internal.Bridge.BridgeUpdate
{
    //A specially handled update sometimes immediately delegated with the higher level bridge instead of passed along the queue.
    public class ApplicationBackgroundStateChangedUpdate : IBridgeUpdate
    {
        public ApplicationBackgroundStateChangedUpdate(bool pause)
        {
            Pause = pause;
        }

        public bool Pause { get; private set; }

        /// <summary>
        /// Only logs. Whoever receives this update reads Pause and calls HandleBackground instead.
        /// </summary>
        public void Perform()
        {
            DLog.Error("ApplicationBackgroundedUpdate should not have it's perform called and should be handled specially");
        }
    }
}
