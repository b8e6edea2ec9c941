/*
 * Hides the left and right question labels once the player's level reaches the cap, and checks the
 * level each time the component is enabled, using the level source fetched from the app singleton
 * in Awake.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class HideQuestionLabelsOnMaxLevel : MonoBehaviour
    {
        [SerializeField]
        private UILabel _leftQuestionLabel;

        [SerializeField]
        private UILabel _rightQuestionLabel;

        /// <summary>
        /// With this cap of 20, level 19 shows both labels, while level 20 and above hide them.
        /// </summary>
        const int MAXIMUM_LEVEL = 20;
        LevelControl _levelControl;

        void Awake()
        {
            var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
            if (spheroApp == null) {
                return;
            }
            _levelControl = spheroApp.LevelControl;
        }

        void OnEnable()
        {
            SetLabelVisibility();
        }


        void SetLabelVisibility()
        {
            var level = _levelControl.Level;           
            var shouldShow = level < MAXIMUM_LEVEL;

            this._leftQuestionLabel.gameObject.SetActive(shouldShow);
            this._rightQuestionLabel.gameObject.SetActive(shouldShow);
        }
    }
}
