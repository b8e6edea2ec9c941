namespace MockClasses {
    /// <summary>
    /// The Mock shake sound player lets you trigger shake sounds in the editor
    /// </summary>
    public class MockShakeSoundPlayer : IShakeSoundPlayer {
        // mock class, there are no member variables

        #region Sound Player Interface  
        /// <summary>
        /// Turns off sound collision sounds. Use this if you do not want to enable sound triggered by collisions.
        /// </summary>
        public void TurnOffCollisionSounds() {
            // Mock interface
        }
        
        /// <summary>
        /// Turns on sound collision sounds. Use this if you want to enable sound triggered by collisions.
        /// </summary>
        public void TurnOnCollisionSounds() {
            // Mock interface
        }
        
        /// <summary>
        /// Plays a sound indicating that the shake is going to be lowered.
        /// </summary>
        public void PlayShakeDownSound() {
            // Mock interface
        }
        
        /// <summary>
        /// Plays a sound indicating that the shake is going to be raised.
        /// </summary>
        public void PlayShakeUpSound() {
            // Mock interface
        }
        #endregion
    }
}
