/*
 * Editor test doubles for driving, location and collision input. MockSpheroDriver turns a joystick
 * vector into an integer heading in degrees and a deadzone-scaled speed. It passes both through an
 * optional IDriveModifier, remembers the results and raises drive events; Stop sets the speed to
 * zero and ends the drive. MockLocationMonitor and MockCollisionMonitor raise their events when
 * tests call their Send methods.
 */
using UnityEngine;
using System;
using UITest;

namespace MockClasses {
    // The Mock Driver will allow the developer to drive the robot.
    public class MockSpheroDriver : IDrivingMonitor, ISpheroDriver {
        public MockSpheroDriver() {
        }

        #region ISpheroDriver
        // -------- Event Stuffs --------
        public event EventHandler<SpeedScaleEventArgs> SpeedScaleChanged;
        /// <summary>
        /// DriveStarted fires once per drive, DriveEnded fires on Stop, and Driving fires on every
        /// Drive call.
        /// </summary>
        public event EventHandler<DriveEventArgs> DriveStarted;
        public event EventHandler<DriveEventArgs> DriveEnded;
        public event EventHandler<DriveEventArgs> Driving;
        public event EventHandler<DrivePauseEventArgs> DrivePausedEvent;

        // -------- Public Interface --------
        // read only variables
        public bool IsDriving { get; private set; }
        /// <summary>
        /// The last heading and speed after the modifier is applied; Stop reuses the heading for
        /// the ended event.
        /// </summary>
        public int PreviousHeading { get; private set; }
        public float PreviousSpeed { get; private set; }
        // Limit of driving control values
        public float Deadzone { get; set; }
        // Drive the robot in a given direction and speed
        public void Drive( Vector2 vector ) {
            // The float heading is cast to int, which truncates toward zero: 45.9 degrees becomes
            // 45 and -45.9 becomes -45.
            Drive( (int)GetHeading( vector ), GetSpeed( vector ) );
        }

        public bool IsPaused {
            // This driver never reports being paused, and PauseDriving calls are ignored.
            get { return false; }
        }

        public void PauseDriving(bool paused) {
        }
        public bool IsAiming { get; private set; }
        /// <summary>
        /// Can only be set from outside; when it is null, heading and speed pass through unchanged.
        /// </summary>
        public IDriveModifier DriveModifier { private get; set; }

        // Callable methods
        public void Drive( int heading, float speed ) {
            if ( DriveModifier != null ) {
                PreviousHeading = DriveModifier.GetModifiedHeading( heading );
                PreviousSpeed = DriveModifier.GetModifiedSpeed( speed );
            }
            else {
                PreviousHeading = heading;
                PreviousSpeed = speed;
            }

            // Only the first Drive after construction or after Stop raises DriveStarted. The
            // Driving event follows on every call, including that first one.
            if ( !IsDriving ) {
                IsDriving = true;

                OnDriveStarted( new DriveEventArgs( PreviousHeading, PreviousSpeed ) );
            }

            OnDriving( new DriveEventArgs( PreviousHeading, PreviousSpeed ) );
        }

        public void Stop() {
            // The heading is kept, so DriveEnded reports the last direction with speed 0.
            // DriveEnded fires even if no drive was in progress.
            PreviousSpeed = 0;
            IsDriving = false;

            OnDriveEnded( new DriveEventArgs( PreviousHeading, PreviousSpeed ) );
        }

        public void PauseDriving() {
            
        }

        public void ResumeDriving() {
            
        }

        protected virtual void OnSpeedScaleChanged( SpeedScaleEventArgs e ) {
            if ( SpeedScaleChanged != null ) {
                SpeedScaleChanged( this, e );
            }
        }

        protected virtual void OnDriveStarted( DriveEventArgs e ) {
            if ( DriveStarted != null ) {
                DriveStarted( this, e );
            }
        }

        protected virtual void OnDriveEnded( DriveEventArgs e ) {
            if ( DriveEnded != null ) {
                DriveEnded( this, e );
            }
        }

        protected virtual void OnDriving( DriveEventArgs e ) {
            if ( Driving != null ) {
                Driving( this, e );
            }
        }
        #endregion // ISpheroDriver

        private float GetSpeed( Vector2 vector ) {
            // Clamping to 1 keeps diagonal or oversized input from going above full speed.
            float magnitude = Mathf.Min( vector.magnitude, 1.0f );
            if ( magnitude <= Deadzone ) {
                return 0;
            }

            // Rescales the range above the deadzone to 0..1. With Deadzone 0.2, magnitude 0.6
            // gives (0.6 - 0.2) / 0.8 = 0.5, and magnitude 1 gives 1.
            var zone = 1.0f - Deadzone;
            var inputSpeed = magnitude - Deadzone;
            var resultSpeed = inputSpeed / zone;
            return resultSpeed;
        }

        private float GetHeading( Vector2 vector ) {
            // Atan2(x, y) measures the angle from the +y axis toward +x, so (0,1) is 0, (1,0) is
            // 90 and (-1,0) is -90. The factor converts radians to degrees, giving a range of -180
            // to 180.
            float heading = Mathf.Atan2( vector.x, vector.y );
            heading *= 57.2957795f;
            return heading;
        }
    }

    /// <summary>
    /// Mock for ILocationMonitor.
    /// </summary>
    public class MockLocationMonitor : ILocationMonitor {
        public MockLocationMonitor() {}

        public event EventHandler<LocationUpdatedEventArgs> LocationUpdatedEvent;

        /// <summary>
        /// Raises LocationUpdatedEvent synchronously with the given coordinates.
        /// </summary>
        public void SendLocationUpdatedEvent(float x, float y) {
            var locationUpdatedEvent = new LocationUpdatedEventArgs(x, y);
            OnDistanceUpdatedEvent(locationUpdatedEvent);
        }

        /// <summary>
        /// Called when the location has been updated.
        /// </summary>
        /// <param name="e">This contains the new location.</param>
        protected virtual void OnDistanceUpdatedEvent(LocationUpdatedEventArgs e) {
            if (LocationUpdatedEvent != null) {
                LocationUpdatedEvent( this, e);
            }
        }
    }

    /// <summary>
    /// Mock for ICollisionMonitor.
    /// </summary>
    public class MockCollisionMonitor : ICollisionMonitor {
        public event EventHandler<CollisionEventArgs> CollisionEvent;

        public MockCollisionMonitor() {
        }

        /// <summary>
        /// Raises CollisionEvent with default, empty arguments.
        /// </summary>
        public void SendCollisionEvent() {
            OnCollisionEvent( new CollisionEventArgs() );
        }

        /// <summary>
        /// This is called on a collision event.
        /// </summary>
        protected virtual void OnCollisionEvent(CollisionEventArgs e) {
            if (CollisionEvent != null) {
                CollisionEvent(this, e);
            }
        }
    }
}
