/*
 * In-memory store of mission completion levels keyed by id; the tutorial counts as completed once
 * its level is above zero.
 */
using System.Collections.Generic;

namespace MockClasses
{
    public class MockChallengeCompletionRecorder : IMissionCompletionRecorder
    {
        private Dictionary<string, int> m_completed = new Dictionary<string, int>();

        public string TutorialId {
            get {
                return "tutorial";
            }
        }

        public void RecordChallengeCompletion( string id, int level ) {
            // Null ids are ignored because Dictionary keys cannot be null. A repeated id
            // overwrites the earlier level, even with a lower one.
            if (id == null) {
                return;
            }
            m_completed[ id ] = level;
        }

        public int GetChallengeCompletionLevel( string id ) {
            // Unknown or null ids read as level 0, which is also the not-completed value.
            if (id == null || !m_completed.ContainsKey( id ))
            {
                return 0;
            }
            return m_completed[ id ];
        }

        public bool IsTutorialChallengeCompleted {
            get {
                return GetChallengeCompletionLevel( TutorialId ) > 0;
            }
        }

        public void CompleteTutorial() {
            RecordChallengeCompletion( TutorialId, 1 );
        }
    }
}
