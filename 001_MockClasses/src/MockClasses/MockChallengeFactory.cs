/*
 * Mission factory for tests. It copies its XpLevel, Id and CompletionLevel onto each mission,
 * gives it a mock goal of 10 and a time limit of 10, and uses empty parameter drawers.
 */
using RennoVex;

namespace MockClasses {
    public class MockChallengeFactory : BaseMissionFactory {
        public MockChallengeFactory( IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder )
            : base( experienceAdder, coreAdder, viewUpdater, completionRecorder ) {

        }

        protected override void InitializeMission( Mission challenge ) {
            challenge.XpLevel = XpLevel;
            challenge.Id = Id;
            challenge.CompletionLevel = CompletionLevel;

            // add a goal
            m_goal = new MockChallengePart();
            m_goal.Goal = 10; // arbitrary
            challenge.AddGoal( m_goal );

            // add a limit
            m_timeLimit = new TimeLimitMissionPart();
            m_timeLimit.Goal = 10; // arbitrary
            challenge.AddConstraint( m_timeLimit );
        }

        protected override IMissionViewUpdaterStrategy InitializeViewUpdaterStrategy( Mission challenge, IMissionViewUpdater updater ) {
            return new TimedChallengeViewUpdaterStrategy( updater, m_timeLimit );
        }

        protected override IMissionParameterDrawer InitializeSelectScreenParameterDrawer( Mission challenge ) {
            // Both the select and pause screens get drawers that do nothing with the view.
            return new AnonymousChallengeParameterDrawer( view => {
            } );
        }

        protected override IMissionParameterDrawer InitializePauseScreenParameterDrawer( Mission challenge ) {
            return new AnonymousChallengeParameterDrawer( view => {
            } );
        }

        #region members
        /// <summary>
        /// These are kept as fields so InitializeViewUpdaterStrategy can reach the time limit of
        /// the most recently initialized mission. If that method runs before any InitializeMission
        /// call, m_timeLimit is null.
        /// </summary>
        private TimeLimitMissionPart m_timeLimit;
        private MockChallengePart m_goal;
        #endregion // members
    }
}
