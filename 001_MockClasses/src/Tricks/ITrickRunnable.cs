namespace Tricks
{
    // This interface will allow a Trick to run with the TrickRunner
    public interface ITrickRunnable
    {
        /// <summary>
        /// Begin and End bracket a normal run; Abort cuts a run short.
        /// </summary>
        void Begin();
        void End();
        void Abort();

        // When a trick is running, if something like a scene change
        // happens, a new trick could be added to the queue. At the end
        // of the running trick, the queue is checked to see if there
        // is a trick waiting. If so, and AbortOnEnd is true, the
        // trick will be aborted and the new one will run.
        bool AbortOnEnd{ get; }
    }
}
