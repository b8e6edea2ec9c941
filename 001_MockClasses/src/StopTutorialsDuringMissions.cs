/*
 * Keeps tutorials from running during a started mission. A start condition vetoes any tutorial
 * while the current mission has started, except ids in m_exceptions when that mission is the
 * tutorial challenge. The MissionHasStarted handler stops a tutorial that is already running under
 * the same rule.
 */
using UnityEngine;

public class StopTutorialsDuringMissions : MonoBehaviour
{
    private MissionControl m_challengeControl;
    private TutorialController m_tutorialController;
    [SerializeField]
    private Tutorial[] m_exceptions;

    public Mission TutorialChallenge
    {
        get
        {
            var val = m_challengeControl != null ? m_challengeControl.TutorialChallenge : null;
            return val;
        }
    }

    private void Start()
    {
        m_challengeControl = MissionControl.Instance;
        m_tutorialController = TutorialController.Instance;

        RegisterEventHandlers();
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

        if (m_tutorialController != null)
        {
            m_tutorialController.AddTutorialStartCondition(MissionIsNotActive);
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.MissionHasStarted -= HandleChallengeStarted;
        }

        if(m_tutorialController != null)
        {
            m_tutorialController.RemoveTutorialStartCondition(MissionIsNotActive);
        }
    }

    private void HandleChallengeStarted(object sender, MissionStartedEventArgs e)
    {
        // Any mission other than the tutorial challenge stops whatever tutorial is current. When
        // none is current, StopCurrentTutorial only reassigns null.
        if (e.Mission != TutorialChallenge)
        {
            m_tutorialController.StopCurrentTutorial();
        }
        else if (m_tutorialController.CurrentTutorial != null)
        {
            // Ids are compared rather than Tutorial references, so an exception entry matches the
            // controller's instance with the same Id.
            bool tutorialIsException = false;
            foreach (Tutorial tutorial in m_exceptions)
            {
                if (tutorial.Id == m_tutorialController.CurrentTutorial.Id)
                {
                    tutorialIsException = true;
                    break;
                }
            }

            if(!tutorialIsException)
            {
                m_tutorialController.StopCurrentTutorial();
            }
        }
    }

    private bool MissionIsNotActive(string tutorialId)
    {
        // No mission control, no current mission or a mission not yet started all count as
        // inactive, so the tutorial may start.
        if (m_challengeControl == null || m_challengeControl.CurrentMission == null || !m_challengeControl.CurrentMission.IsStarted)
        {
            return true;
        }

        // Inside the tutorial challenge only exception ids pass; any other started mission refuses
        // every id.
        if (m_challengeControl.CurrentMission == TutorialChallenge)
        {
            foreach (Tutorial exception in m_exceptions)
            {
                if (exception.Id == tutorialId)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
