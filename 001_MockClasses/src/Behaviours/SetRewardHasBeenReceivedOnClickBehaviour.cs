/*
 * Sets the shared HasReceivedAReward flag on click, which stops RewardOptionUI from playing its
 * instruction clips.
 */
using UnityEngine;

namespace Behaviours
{
    public class SetRewardHasBeenReceivedOnClickBehaviour : MonoBehaviour
    {
        private SettingsControl _settings;

        private void Awake()
        {
            var app = SpheroApp.Instance;
            if (app != null)
            {
                _settings = app.SettingsControl;
            }
        }

        private void Start()
        {
        }

        private void OnClick()
        {
            // Stays null if no SpheroApp existed at Awake, so clicks then do nothing.
            if (_settings != null)
            {
                _settings.HasReceivedAReward = true;
            }
        }
    }
}
