/*
 * Tracks a level and a fractional progress toward the next one. AddProgress adds to the fraction,
 * rolls it over into the next level, and reports changes through ExperienceUpdatedEvent.
 */
using System;
using UITest;

namespace MockClasses {
    public class MockLevelProgressMonitor : ILevelProgressMonitor
    {
        private float m_levelProgress;

        public int Level {
            get; private set;
        }

        public float LevelProgress {
            get { return m_levelProgress; }
            private set { m_levelProgress = value; }
        }

        public float LevelAndProgress {
            get {
                // Combines the two values, so level 2 with progress 0.25 reads 2.25.
                return Level + LevelProgress;
            }
        }

        public event EventHandler<LevelProgressEventArgs> ExperienceUpdatedEvent;

        protected virtual void OnExperienceUpdatedEvent(LevelProgressEventArgs e) {
            if ( ExperienceUpdatedEvent != null ) {
                ExperienceUpdatedEvent( this, e );
            }
        }

        public void AddProgress( float progress ) {
            var oldLevel = Level;
            var oldProgress = LevelProgress;
            progress += LevelProgress;

            // Rolls over at most one level per call. For example, 0.7 plus 0.6 gives 1.3, so Level
            // rises by one and progress becomes 0.3.
            if ( progress >= 1 ) {
                Level += 1;
                progress -= 1;
            }

            LevelProgress = progress;

            // Adding zero changes nothing and raises no event.
            if (oldProgress != LevelProgress || oldLevel != Level) {
                OnExperienceUpdatedEvent( new LevelProgressEventArgs {
                    Progress = LevelProgress
                } );
            }
        }
    }
}
