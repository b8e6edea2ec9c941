/*
 * Starts one configured tutorial whenever mission control lists its tutorial challenge as
 * available, checking in Start, on every Update and on the MissionsAreReady event. StartTutorial
 * skips the attempt while that tutorial is already current or a supply drop runs, and it can stop
 * a different current tutorial first. When the controller refuses, it sets m_shouldStart so that
 * the next end of some other tutorial triggers one retry.
 */
using UnityEngine;

public class StartTutorialWhenTutorialMissionAvailable : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_tutorial;
    private bool m_shouldStart;
    private TutorialController m_tutorialController;
    private MissionControl m_challengeControl;
    private SupplyDrop m_supplyDrop;
    [SerializeField]
    private bool m_haltOtherTutorials = true;

    public Mission TutorialChallenge
    {
        get
        {
            // Null when mission control is missing.
            var val = m_challengeControl != null ? m_challengeControl.TutorialChallenge : null;
            return val;
        }
    }

    private void Awake()
    {
        m_supplyDrop = SupplyDrop.Instance;
        m_tutorialController = TutorialController.Instance;
    }

    private void Start()
    {
        m_challengeControl = MissionControl.Instance;
        GameUtils.EditorAssert(m_challengeControl != null, "Mission control is null.");

        if (m_challengeControl.AvailableChallenges.Contains(TutorialChallenge))
        {
            StartTutorial();
        }

        RegisterEventHandlers();
    }

    private void Update()
    {
        // Polls each frame, so the tutorial is retried as soon as the challenge becomes available,
        // even without an event. The guards in StartTutorial keep repeated calls from restarting
        // it.
        if (m_challengeControl != null && m_challengeControl.AvailableChallenges.Contains(TutorialChallenge))
        {
            StartTutorial();
        }
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.MissionsAreReady += HandleChallengeReady;
            m_tutorialController.OnTutorialEnded += HandleTutorialEnded;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_challengeControl != null)
        {
            m_challengeControl.MissionsAreReady -= HandleChallengeReady;
            m_tutorialController.OnTutorialEnded -= HandleTutorialEnded;
        }
    }

    public void StartTutorial()
    {
        if (m_tutorialController.CurrentTutorial != null &&
            m_tutorialController.CurrentTutorial.Id == m_tutorial.Id)
        {
            return;
        }

        if (m_supplyDrop.IsRunning)
        {
            return;
        }

        // Clearing the current tutorial first lets the controller's rule that no tutorial be
        // running pass for this one.
        if (m_haltOtherTutorials && 
            m_tutorialController.CurrentTutorial != null &&
            m_tutorialController.CurrentTutorial.Id != m_tutorial.Id)
        {
            m_tutorialController.StopCurrentTutorial();
        }

        // A refused start, for example one blocked by another start condition, is remembered for a
        // retry in HandleTutorialEnded.
        if (!m_tutorialController.StartTutorial(m_tutorial))
        {
            m_shouldStart = true;
        }
    }

    private void HandleChallengeReady(object sender, ChallengeReadyEventArgs e)
    {
        if (e.AvailableChallenges.Contains(TutorialChallenge))
        {
            StartTutorial();
        }
    }

    private void HandleTutorialEnded(Tutorial tutorial, bool completed)
    {
        // The end of this tutorial itself cancels any pending retry, so it is not restarted right
        // after finishing.
        if (tutorial.Id == m_tutorial.Id)
        {
            m_shouldStart = false;
        }
        if (m_shouldStart)
        {
            m_shouldStart = false;
            StartTutorial();
        }
    }
}
