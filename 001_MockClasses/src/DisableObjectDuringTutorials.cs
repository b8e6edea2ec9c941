/*
 * Keeps this GameObject active only while no tutorial is running or while the running tutorial is
 * in the exception list, matched by Id. Start caches the controller singleton, subscribes to
 * tutorial start and end, and applies the state for the tutorial that is already current. Both
 * handlers use the same ShouldBeActiveForTutorial rule.
 */
using System.Linq;
using UnityEngine;

public class DisableObjectDuringTutorials : MonoBehaviour
{
    private TutorialController m_tutorialController;

    [SerializeField]
    private Tutorial[] m_aExceptions;

    private void Start()
    {
        m_tutorialController = TutorialController.Instance;
        // The handlers are attached in Start and removed in OnDestroy, not in OnEnable and
        // OnDisable. They therefore keep firing after SetActive(false) and can switch the object
        // back on.
        RegisterEventHandlers();
        SetToTutorialState();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_tutorialController != null)
        {
            m_tutorialController.OnTutorialStarted += HandleTutorialStarted;
            m_tutorialController.OnTutorialEnded += HandleTutorialEnded;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_tutorialController != null)
        {
            m_tutorialController.OnTutorialStarted -= HandleTutorialStarted;
            m_tutorialController.OnTutorialEnded -= HandleTutorialEnded;
        }
    }

    private void SetToTutorialState()
    {
        if (m_tutorialController != null)
        {
            gameObject.SetActive(ShouldBeActiveForTutorial(m_tutorialController.CurrentTutorial));
        }
    }

    private void HandleTutorialStarted(Tutorial tutorial)
    {
        gameObject.SetActive(ShouldBeActiveForTutorial(tutorial));
    }

    private void HandleTutorialEnded(Tutorial tutorial, bool completed)
    {
        // Uses whatever the controller reports as current rather than the tutorial that just
        // ended.
        gameObject.SetActive(ShouldBeActiveForTutorial(m_tutorialController.CurrentTutorial));
    }

    private bool TutorialIsInExceptions(Tutorial tutorial)
    {
        return m_aExceptions.Any(t => t.Id == tutorial.Id);
    }

    private bool ShouldBeActiveForTutorial(Tutorial tutorial)
    {
        // A null tutorial means none is running, so the object is active. A running tutorial whose
        // Id is in m_aExceptions also keeps it active, and any other tutorial hides it.
        return tutorial == null || TutorialIsInExceptions(tutorial);
    }
}
