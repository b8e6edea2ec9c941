/*
 * Shows this GameObject only while its monitored tutorial is still waiting to be played: its
 * prerequisites are met, it has not been viewed and it is not running. The state is computed on
 * Awake, when the tutorial is swapped through the property, and on prerequisite changes. A
 * tutorial-start event can only hide the object. Subscriptions are made in Awake and dropped in
 * OnDestroy, so they survive deactivation and let the object reappear.
 */
using UnityEngine;

public class EnableUntilTutorialPlays : MonoBehaviour
{
    private TutorialController m_tutorialController;

    [SerializeField]
    private Tutorial m_tutorialToMonitor;

    public Tutorial TutorialToMonitor
    {
        get { return m_tutorialToMonitor; }
        set
        {
            // Unsubscribing before the swap detaches from the old tutorial's prerequisite event.
            // Re-registering also removes and re-adds the controller handler, so it is never
            // attached twice.
            if (value == m_tutorialToMonitor) return;
            UnregisterEventHandlers();
            m_tutorialToMonitor = value;
            RegisterEventHandlers();
            UpdateState(m_tutorialToMonitor);
        }
    }

    private void Awake()
    {
        m_tutorialController = TutorialController.Instance;

        RegisterEventHandlers();
        // With no tutorial assigned, as when the component is added from code, this hides the
        // object until the property setter supplies one.
        UpdateState(m_tutorialToMonitor);
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void UpdateState(Tutorial tutorialToMonitor)
    {
        UpdateState(tutorialToMonitor, tutorialToMonitor != null && tutorialToMonitor.PrerequisitesMet);
    }

    private void UpdateState(Tutorial tutorialToMonitor, bool prerequisiteMet)
    {
        // Any one of these conditions hides the object. For example, a tutorial whose
        // prerequisites are met and which has not been viewed is still hidden if the controller's
        // current tutorial has the same Id.
        if (prerequisiteMet == false
            || m_tutorialToMonitor == null
            || m_tutorialController.TutorialHasBeenViewed(tutorialToMonitor)
            || m_tutorialController.CurrentTutorial != null && m_tutorialController.CurrentTutorial.Id == tutorialToMonitor.Id)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    private void RegisterEventHandlers()
    {
        if (m_tutorialController != null)
        {
            m_tutorialController.OnTutorialStarted += HandleTutorialStarted;
        }

        // Subscribes to the tutorial currently assigned; the setter re-subscribes when a
        // different tutorial is assigned.
        if (TutorialToMonitor != null)
        {
            TutorialToMonitor.OnPrerequsiteMetChanged += HandlePrerequisiteChanging;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_tutorialController != null)
        {
            m_tutorialController.OnTutorialStarted -= HandleTutorialStarted;
        }

        if (TutorialToMonitor != null)
        {
            TutorialToMonitor.OnPrerequsiteMetChanged -= HandlePrerequisiteChanging;
        }
    }

    private void HandleTutorialStarted(Tutorial tutorial)
    {
        if (tutorial != null && TutorialToMonitor != null && tutorial.Id == TutorialToMonitor.Id)
        {
            gameObject.SetActive(false);
        }
    }

    private void HandlePrerequisiteChanging(bool met)
    {
        // Uses the value carried by the event instead of rereading PrerequisitesMet.
        UpdateState(TutorialToMonitor, met);
    }
}
