/*
 * Blocks every tutorial except a configured exception list while a supply drop runs. Start
 * subscribes to two events. The supply drop UI start event registers SupplyDropActive as a
 * controller start condition, and the game-end event removes it again. The controller starts a
 * tutorial only when all conditions pass, so ids outside _exceptionTutorials are refused in
 * between.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class StopTutorialsDuringSupplyDrop : MonoBehaviour
    {
        private SupplyDrop _supplyDrop;
        private TutorialController _tutorialController;
        private SupplyDropStartUIConfiguration _uiConfiguration;

        [SerializeField]
        private Tutorial[] _exceptionTutorials;

        private void Start()
        {
            _supplyDrop = SupplyDrop.Instance;
            _tutorialController = TutorialController.Instance;
            _uiConfiguration = SupplyDropStartUIConfiguration.Instance;

            _uiConfiguration.OnSupplyDropUIConfigStarted += SupplyDropStartUIConfiguration_SupplyDropUIConfigStarted;
            _supplyDrop.OnGameEnded += SupplyDrop_OnGameEnded;
        }

        private void SupplyDrop_OnGameEnded(System.Collections.Generic.IEnumerable<SupplyDropTreasure> treasureList)
        {
            _tutorialController.RemoveTutorialStartCondition(SupplyDropActive);
        }

        private void SupplyDropStartUIConfiguration_SupplyDropUIConfigStarted()
        {
            _tutorialController.AddTutorialStartCondition(SupplyDropActive);
        }

        /// <summary>
        /// Returns true only for exception ids, so as a start condition it vetoes all others.
        /// </summary>
        public bool SupplyDropActive(string tutorialId)
        {
            return IsExceptionTutorial(tutorialId);
        }

        public bool IsExceptionTutorial(string tutorialId)
        {
            for(int i = 0; i < _exceptionTutorials.Length; i++)
            {
                if(_exceptionTutorials[i].Id == tutorialId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removing by method group works because a new delegate for the same method and target
        /// compares equal to the stored one. This removal also covers destruction in the middle of
        /// a supply drop.
        /// </summary>
        private void OnDestroy()
        {
            if (_supplyDrop != null)
            {
                _uiConfiguration.OnSupplyDropUIConfigStarted -= SupplyDropStartUIConfiguration_SupplyDropUIConfigStarted;
                _supplyDrop.OnGameEnded -= SupplyDrop_OnGameEnded;
            }

            if (_tutorialController != null)
            {
                _tutorialController.RemoveTutorialStartCondition(SupplyDropActive);
            }
        }
    }
}
