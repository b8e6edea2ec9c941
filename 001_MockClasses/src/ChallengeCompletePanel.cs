/*
 * Shows the panel through ShowHideRoot when MissionControl reports a completed challenge. When any
 * child RewardButton selects a reward, the panel tells MissionControl to start receiving
 * challenges again and hides itself. Buttons are collected once in Start, so children added later
 * are not subscribed.
 */
using UnityEngine;

public class ChallengeCompletePanel : MonoBehaviour
{
    RewardButton[] m_buttons;
    ShowHideRoot m_showHideRoot;
    private MissionControl m_challengeControl;


    private void Start()
    {
        m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
        m_challengeControl.ChallengeHasCompleted += HandleCompletedEvent;

        m_showHideRoot = GetComponent<ShowHideRoot>();
        // Without the includeInactive argument, GetComponentsInChildren skips inactive children,
        // so their buttons are never subscribed.
        m_buttons = GetComponentsInChildren<RewardButton>();
        foreach (RewardButton button in m_buttons)
        {
            button.RewardSelectedEvent += HandleRewardSelectedEvent;    
        }
    }

    private void HandleCompletedEvent(object sender, MissionCompletedEventArgs e)
    {
        Show();
    }

    private void OnDestroy()
    {
        if (m_buttons != null)
        {
            foreach (RewardButton button in m_buttons)
            {
                button.RewardSelectedEvent -= HandleRewardSelectedEvent;
            }
        }

        if (m_challengeControl != null)
        {
            m_challengeControl.ChallengeHasCompleted -= HandleCompletedEvent;
        }
    }

    private void HandleRewardSelectedEvent(IMissionReward obj)
    {
        // The chosen reward is not used here. Any selection resumes challenges and then hides the
        // panel.
        m_challengeControl.StartReceivingChallenges();
        Hide();
    }

    public void Hide()
    {
        m_showHideRoot.Hide();
    }

    public void Show()
    {
        m_showHideRoot.Show();
    }
}
