/*
 * Provides a lazily created Unity component that caches the latest power state and robot
 * identifier and delivers power-state reads to subscribers. Read only stores the identifier and
 * raises a flag. The next Update clears the flag, looks up robot 0 for that identifier and raises
 * the event with the state from the reader. When the application pauses, the cached state is
 * passed to the writer.
 */
using RennoVex.Internal.Power;
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Internal.Persistence
{
    public class PowerStatePersistence : MonoBehaviour
    {
		public delegate void PowerStatePersistenceReadDelegate(Robot robot, PowerState powerState);
		public event PowerStatePersistenceReadDelegate PowerStatePersistenceRead {
			add      { _powerStatePersistenceReadInvoker += value; }
			remove   { _powerStatePersistenceReadInvoker -= value; }
		}
		private PowerStatePersistenceReadDelegate _powerStatePersistenceReadInvoker = null;
		private bool _readRequested = false;
        private string _uuid;
        public PowerState PowerState { get; internal set; } 
        
        private PowerStateInPlayerPrefs ppp = null;

        public static PowerStatePersistence Instance{
			get {
				if (_instance == null) {
					// The first access adds the component to the bridge behaviour's game object.
					// Later accesses return that same instance.
					_instance = SytavanBridgeBehaviour.Instance.gameObject.AddComponent<PowerStatePersistence> ();
				}
				return _instance;
			}
            set { }
		}
		private static PowerStatePersistence _instance = null;

		// Use this for initialization
		void Awake () {
			// Keeps the host object, and so this cache, alive across scene loads.
			DontDestroyOnLoad (gameObject);
            ppp = new PowerStateInPlayerPrefs();
		}

		public void Read(string uuid) {
            _uuid = uuid;
			_readRequested = true;
		}

        void OnApplicationPause(bool pause)
        {
            DLog.Log ("PowerStatePersistence.OnAppPause " + pause);
            if(pause)
                SavePowerState();
        }

        private void SavePowerState ()
        {
            DLog.Log ("Saving Power State "+PowerState);
            ppp.WritePowerState(_uuid, PowerState);
        }

		// Here we do the async equivalent of the Read() function
		public void Update() {
			if (_readRequested) {
				_readRequested = false;
				// The delegate is invoked directly, so at least one handler must be subscribed
				// before a requested read reaches Update.
				_powerStatePersistenceReadInvoker(RobotProvider.Instance.GetRobot(_uuid,0), ppp.ReadPowerState(_uuid));
			}
		}

		#region Power State
		public void UpdatePowerState(string uuid, PowerState state) {
            DLog.Log (string.Format ("Updating PowerState cache {0} - {1}", uuid, state));
            // Overwrites _uuid as well, so a later pause saves under this identifier.
            _uuid = uuid;
            PowerState = state;
		}

		#endregion
    }
}
