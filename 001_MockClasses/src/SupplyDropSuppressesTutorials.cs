/*
 * Adds a tutorial start condition while the scene object exists. During a running supply drop, the
 * condition lets through only tutorials the tutorial distance reporter identifies as supply drop
 * tutorials. At all other times it allows every tutorial.
 */
using UnityEngine;

public class SupplyDropSuppressesTutorials : MonoBehaviour {

    private SupplyDrop m_supplyDrop;
    private TutorialController m_tutorialController;

    [SerializeField]
    private TutorialTreasureDistanceReporter m_tutorialDistanceReporter;

    /// <summary>
    /// Records a successful registration so OnDestroy removes the condition only when Start
    /// actually added it.
    /// </summary>
    private bool m_registeredTutorialCondition;

    void Start() {
        m_supplyDrop = SupplyDrop.Instance;
        m_tutorialController = TutorialController.Instance;

        if (m_supplyDrop != null && m_tutorialController != null) {
            m_tutorialController.AddTutorialStartCondition(TutorialCanStart);
            m_registeredTutorialCondition = true;
        }
    }

    void OnDestroy() {
        if (m_tutorialController != null && m_registeredTutorialCondition) {
            m_tutorialController.RemoveTutorialStartCondition(TutorialCanStart);
            m_registeredTutorialCondition = false;
        }
    }

    private bool TutorialCanStart(string tutorialId) {
        // With no distance reporter assigned, every tutorial is blocked while a supply drop runs.
        return m_supplyDrop.IsRunning ?
            this.m_tutorialDistanceReporter != null && m_tutorialDistanceReporter.IsTutorialSupplyDropTutorial(tutorialId) : true;
    }
}
