/*
 * Unpauses driving when a reward option UI signals that it has finished animating out. Start takes
 * the driver and settings from the app singleton and subscribes to the listener's event, and
 * OnDestroy removes that subscription so the listener keeps no reference to a destroyed component.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class ResumeTiltDriveOnAnimationFinish : MonoBehaviour
	{
        [SerializeField]
        private RewardOptionUIAnimationEventListener _eventListener;

        private ISpheroDriver _driver;
        private SettingsControl _settings;
        private bool _tiltMode;

        void Start(){
            var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
            if (spheroApp == null) {
                return;
            }
            this._driver = spheroApp.DriveControl;
            this._settings = spheroApp.SettingsControl;
            this._eventListener.OnFinishedAnimatingOut += EventListener_OnFinishedAnimatingOut;

            _tiltMode = this._settings != null && this._settings.DriveControlType == DriveControlType.TILT;
            
        }

        void EventListener_OnFinishedAnimatingOut ()
		{
            if (_driver == null) {
				return;
			}
			
			// Only a paused driver is resumed, so a driver that is already running is left
			// untouched.
			if (_driver.IsPaused) {
				_driver.PauseDriving (false);
			}
        }

		void OnDestroy(){
		   if(this._eventListener != null)
               this._eventListener.OnFinishedAnimatingOut -= EventListener_OnFinishedAnimatingOut;
		}
	}
}
