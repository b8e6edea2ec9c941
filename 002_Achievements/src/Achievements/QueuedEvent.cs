/*
 * An immutable record of one logged amount for an event string, tagged with a GUID, with value
 * equality over all three fields so copies read back from JSON match the original.
 */
namespace Achievements
{
    public class QueuedEvent
    {
        public QueuedEvent(string guid, string eventString, int number)
        {
            Guid = guid;
            EventString = eventString;
            Number = number;
        }

        public string Guid { get; private set; }
        public string EventString { get; private set; }
        public int Number { get; private set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type is compared, so an instance of a subclass is never equal to one of
            // this class.
            if (obj.GetType() != typeof (QueuedEvent))
            {
                return false;
            }
            var other = (QueuedEvent)obj;
            return Guid == other.Guid 
                && EventString == other.EventString 
                && Number == other.Number;
        }

        /// <summary>
        /// XOR of the member hashes with null counted as 0, so objects that are equal under Equals
        /// give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int result = EventString != null ? EventString.GetHashCode() : 0;
                result = result ^ Number;
                result = result ^ (Guid != null ? Guid.GetHashCode() : 0);
                return result;
            }
        }
    }
}
