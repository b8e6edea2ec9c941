/*
 * Once the shared MissionControl announces an available reward, this button stores the event's
 * cores reward and shows its description on a child UILabel. A click then applies that reward and
 * raises RewardSelectedEvent with it.
 */
using UnityEngine;

public class RewardButton : MonoBehaviour
{
    public event System.Action<IMissionReward> RewardSelectedEvent;

    private enum RewardType
    {
        Cores,
        Optional
    }

    [SerializeField]
    private RewardType m_type;

    private IMissionReward m_reward;
    private MissionControl m_challengeControl;

    void Start()
    {
        m_challengeControl = MissionControl.Instance;
        m_challengeControl.RewardIsAvailable += HandleRewardEvent;
    }

    void OnDestroy()
    {
        // Unsubscribes only if Start ran and found an instance to subscribe to.
        if(m_challengeControl != null)
        {
            m_challengeControl.RewardIsAvailable -= HandleRewardEvent;
        }
    }

    void HandleRewardEvent (object sender, MissionRewardEventArgs e)
    {
        m_reward = e.CoresReward;
        UILabel label = GetComponentInChildren<UILabel>();
        label.text = m_reward.Description;
    }

    void OnClick()
    {
        // Clicks that come before any reward event do nothing, since m_reward is still null.
        if(m_reward != null)
        {
            m_reward.Apply();
            OnRewardSelectedEvent();
        }
    }

    private void OnRewardSelectedEvent()
    {
        if (RewardSelectedEvent != null)
        {
            RewardSelectedEvent(m_reward);
        }
    }
}
