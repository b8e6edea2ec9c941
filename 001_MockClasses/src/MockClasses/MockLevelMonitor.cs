/*
 * Level monitor with a settable Level and a CoreReactor attribute built from a SHIELD soul
 * attribute; Brightness, Speed and Boost are always null.
 */
using System;
using RennoVex.Internal.SytavanSoul;

namespace MockClasses {
    public class MockLevelMonitor : ILevelMonitor {
        public MockLevelMonitor() {
            var attr = new SoulAttribute( SoulAttributeType.SHIELD );
            CoreReactor = new Attribute( attr );
        }

        public event EventHandler<LevelEventArgs> LevelUpdatedEvent;
        public event EventHandler<LevelEventArgs> LevelUpEvent;

        /// <summary>
        /// Callers reading these three attributes must handle null.
        /// </summary>
        public Attribute Brightness => null;

        public Attribute Speed => null;

        public Attribute Boost => null;

        public Attribute CoreReactor { get; set; }
        public int Level { get; set; }

        public void LevelUp() {
            ++Level;
        }

        public void UpgradeShield() {
            // Raises CoreReactor's level by one; this throws if a caller has set CoreReactor to
            // null.
            ++CoreReactor.Level;
        }

        protected virtual void OnLevelUpdatedEvent( LevelEventArgs e ) {
            if (LevelUpdatedEvent != null) {
                LevelUpdatedEvent(this, e);
            }
        }

        protected virtual void OnLevelUpEvent( LevelEventArgs e ) {
            if ( LevelUpEvent != null ) {
                LevelUpEvent( this, e );
            }
        }
    }
}
