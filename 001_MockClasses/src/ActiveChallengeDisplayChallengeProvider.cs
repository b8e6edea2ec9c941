/*
 * Connects MissionControl's challenge lifecycle to a display. When a mission starts, the mission
 * may spawn its own MissionDisplay; if it spawns none, the serialized ActiveChallengeDisplay is
 * given the control's view monitor instead. Completion or failure clears only the serialized
 * display. Start also shows the display for a challenge that was already running before this
 * component started.
 */
using UnityEngine;

public class ActiveChallengeDisplayChallengeProvider : MonoBehaviour
{
    [SerializeField]
    private ActiveChallengeDisplay m_challengeDisplay;

    private MissionControl m_challengeControl;

    private void Start()
    {
        m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
        GameUtils.EditorAssert(m_challengeControl != null, "Cannot find ChallengeControl");

        RegisterEventHandlers();

        // Covers a challenge that started before this component subscribed, since that start event
        // has already been raised.
        if (m_challengeControl != null && m_challengeControl.HasStartedChallenge)
        {
            ShowChallengeDisplay();
        }
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void ShowChallengeDisplay()
    {
        // When the mission spawns its own display, the serialized display is left untouched.
        MissionDisplay display = m_challengeControl.CurrentMission.SpawnMissionDisplay(null);
        if (display != null)
        {
            display.ShowForChallenge(m_challengeControl.ChallengeViewMonitor);
        }
        else
        {
            m_challengeDisplay.ShowForChallenge(m_challengeControl.ChallengeViewMonitor);
        }
    }

    private void HideChallengeDisplay()
    {
        // Only the serialized display is cleared; a display spawned by the mission is not reached
        // here.
        m_challengeDisplay.ShowForChallenge(null);
    }

    private void RegisterEventHandlers()
    {
        if (m_challengeControl == null)
        {
            return;
        }

        m_challengeControl.MissionHasStarted += OnChallengeStarted;
        m_challengeControl.ChallengeHasCompleted += OnChallengeCompleted;
        m_challengeControl.ChallengeHasFailed += OnChallengeFailed;
    }

    private void UnregisterEventHandlers()
    {
        if (m_challengeControl == null)
        {
            return;
        }

        m_challengeControl.MissionHasStarted -= OnChallengeStarted;
        m_challengeControl.ChallengeHasCompleted -= OnChallengeCompleted;
        m_challengeControl.ChallengeHasFailed -= OnChallengeFailed;
    }

    private void OnChallengeStarted(object sender, MissionStartedEventArgs e)
    {
        ShowChallengeDisplay();
    }

    private void OnChallengeCompleted(object sender, MissionCompletedEventArgs e)
    {
        HideChallengeDisplay();
    }

    private void OnChallengeFailed(object sender, MissionFailedEventArgs e)
    {
        HideChallengeDisplay();
    }
}
