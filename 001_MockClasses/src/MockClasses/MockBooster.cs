using UnityEngine;
using System;

namespace MockClasses {
    /// <summary>
    /// Mock for Booster.
    /// Starts with a full boost tank.
    /// </summary>
    public class MockBooster : IBooster, IBoostRefiller, IBoostEventMonitor {
        // mock member
        private float m_boost = 0f;

        /// <summary>
        /// The constructor goes through the Boost setter, so the tank starts full and a
        /// notification fires with 1.
        /// </summary>
        public MockBooster() {
            RefillBoost();
        }

        // ------------ Event Stuffs ------------
        public event EventHandler<BoostNotificationEventArgs> BoostNotificationEvent;
        public event EventHandler<BoostNotificationEventArgs> BoostStartedEvent;
        public event EventHandler<BoostNotificationEventArgs> BoostEndedEvent;

        // ------------ Public Interface ------------
        public float Boost {
            // The clamp tests the raw value, so 1.5 is stored as 1 and -0.2 as 0.
            set {
                // store old value
                float oldBoost = m_boost;
                // set value
                m_boost = value;
                // clamp
                m_boost = ( value > 1.0f ) ? 1.0f : m_boost;
                // Only a real change fires events, so setting the same value twice sends nothing
                // the second time.
                m_boost = ( value < 0.0f ) ? 0.0f : m_boost;
                // only fire events if boost changed
                if ( Boost != oldBoost ) {
                    // send boost percentage update
                    BoostNotificationEventArgs args = new BoostNotificationEventArgs();
                    args.BoostRemaining = Boost;
                    OnBoostNotificationEvent( args );
                    // test if boost just ran out
                    if ( Boost <= 0.0f ) {
                        // send boost ended event
                        args = new BoostNotificationEventArgs();
                        args.BoostRemaining = Boost;
                        OnBoostEndedEvent( args );
                    } // end if boost just went to 0
                } // end if boost changed
            } // end setter
            get { 
                return m_boost; 
            } // end getter
        } // end Boost property

        /// <summary>
        /// Boosting does nothing in this mock, so BoostStartedEvent is never raised by the shown
        /// code.
        /// </summary>
        public void StartBoosting() {
        }

        public void StopBoosting() {
        }
        // Returns the percentage of boost remaining
        public float BoostRemaining { 
            get {
                return Boost;
            }
        }
        // Refills the boost tank
        // You should listen for the BoostEnded event to know when the boost tank is empty
        public void RefillBoost() {
            // Refilling an already full tank fires no event.
            Boost = 1f;
        }
        // You can call this method to simulate a Boost Ended event.
        public void SendBoostEndedEvent() {
            // Raises the ended event without changing Boost, so it can fire while the tank still
            // has boost left.
            OnBoostEndedEvent( new BoostNotificationEventArgs{ BoostRemaining = Boost } );
        }

        // ------------ Local Interface ------------
        /// <summary>
        /// Called when the boost percentage changes
        /// </summary>
        /// <param name="e">This contains the boost percentage remaining</param>
        protected virtual void OnBoostNotificationEvent( BoostNotificationEventArgs e ) {
            if ( BoostNotificationEvent != null ) {
                BoostNotificationEvent( this, e );
            } // end if someone is listening
        } // end OnBoostNotificationEvent()

        /// <summary>
        /// Called after boost has started
        /// </summary>
        /// <param name="e">This contains the boost percentage remaining</param>
        protected virtual void OnBoostStartedEvent( BoostNotificationEventArgs e ) {
            if ( BoostStartedEvent != null ) {
                BoostStartedEvent( this, e );
            } // end if someone is listening
        } // end OnBoostStartedEvent()

        /// <summary>
        /// Called when when the boost tank is empty
        /// </summary>
        /// <param name="e">This contains the boost percentage remaining</param>
        protected virtual void OnBoostEndedEvent( BoostNotificationEventArgs e ) {
            if ( BoostEndedEvent != null ) {
                BoostEndedEvent( this, e );
            } // end if someone is listening
        } // end OnBoostEndedEvent()
    } // end MockBooster class
} // end MockClasses namespace
