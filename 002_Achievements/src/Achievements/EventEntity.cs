/*
 * Holds one event's name and how many times it was logged. The count starts at 0 unless given, and
 * the copying constructor takes both values from another entity into a separate object.
 */
namespace Achievements
{
    /// <summary>
    /// How many times one game event has been logged.
    /// </summary>
    public class EventEntity
    {
        public EventEntity(string eventString, int count)
        {
            EventString = eventString;
            EventCount = count;
        }

        public EventEntity(string eventString)
            : this(eventString, 0)
        {
        }

        public EventEntity(EventEntity other)
            : this(other.EventString, other.EventCount)
        {
        }

        public string EventString { get; private set; }

        public int EventCount { get; set; }
    }
}
