/*
 * Starts a tutorial when mission control's tutorial challenge is running, whether it was already
 * running at Start or begins later. Each trigger launches a coroutine that retries every frame
 * until the tutorial has been viewed or the controller accepts it.
 */
using UnityEngine;
using System.Collections;

public class StartTutorialWhenTutorialMissionActive : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_tutorial;

    private TutorialController m_tutorialController;
    private MissionControl m_challengeControl;

    private void Start()
    {
        m_tutorialController = TutorialController.Instance;
        m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;

        RegisterEventHandlers();
        // Covers the case where the tutorial challenge was already running before this component
        // subscribed.
        StartIfChallengeActive();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.MissionHasStarted += HandleChallengeStarted;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.MissionHasStarted -= HandleChallengeStarted;
        }
    }

    private void StartIfChallengeActive()
    {
        if (m_challengeControl != null && m_challengeControl.CurrentMission == m_challengeControl.TutorialChallenge)
        {
            StartTutorial();
        }
    }

    private void StartTutorial()
    {
        StartCoroutine(TryToStartTutorial());
    }

    private void HandleChallengeStarted(object sender, MissionStartedEventArgs args)
    {
        if (m_challengeControl != null && args.Mission == m_challengeControl.TutorialChallenge)
        {
            StartTutorial();
        }
    }

    private IEnumerator TryToStartTutorial()
    {
        // Exits at once if the controller is null. The coroutine also ends if this component's
        // object is disabled or destroyed.
        while (m_tutorialController != null)
        {
            if (m_tutorialController.TutorialHasBeenViewed(m_tutorial))
            {
                break;
            }
            else if (m_tutorialController.StartTutorial(m_tutorial.Id))
            {
                break;
            }

            yield return null;
        }
    }
}
