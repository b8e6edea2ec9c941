namespace MockClasses {
    /// <summary>
    /// This is a MissionPart subclass that you can set up
    /// to advance a Mission.
    /// </summary>
    public class MockChallengePart : MissionPart {
        public MockChallengePart() {

        }

        #region Public Interface
        /// <summary>
        /// When the developer has met the goal, call this method.
        /// Other MissionParts may fire in reaction. When all MissionParts are complete,
        /// the mission is over!
        /// </summary>
        public void Advance() {
            // While paused, calls to Advance are ignored and do not count toward the goal.
            if ( IsPaused ) {
                return;
            }

            // Each call adds one step, and CheckProgress decides whether the goal is met.
            CurrentProgress++;
            CheckProgress();
        }
        #endregion // Public Interface

        #region MissionPart Implementation
        protected override void OnStart() {
        }

        public override void Update( float deltaTime ) {
        }

        protected override void OnStop() {
        }

        public override void DrawToParameterView( IChallengePartParameterView view ) {
        }
        #endregion // MissionPart Implementation
    }
}
