/*
 * Remembers purchased tricks in memory. A trick counts as unlocked once it is recorded, and
 * recording it again adds no duplicate.
 */
using RennoVex;
using UITest;
using System.Collections.Generic;

namespace MockClasses {
    using Tricks;

    public class MockTrickRecorder : ITrickRecorder {
        List<Trick> m_purchased = new List<Trick>();

        public void RecordAsPurchased( Trick trick ) {
            // Contains compares tricks with the Trick's Equals.
            if ( !m_purchased.Contains( trick ) ) {
                m_purchased.Add( trick );
            }
        }

        public bool HasUnlocked( Trick trick ) {
            return m_purchased.Contains( trick );
        }
    }
}
