namespace Tricks
{
    // Keeps track of which tricks have been unlocked so that they may always
    // be recorded
    public interface ITrickRecorder
    {
        /// <summary>
        /// Unlocked tricks can be recorded even when they were not purchased in this session.
        /// </summary>
        bool HasUnlocked(Trick trick);

        void RecordAsPurchased(Trick trick);
    }
}
