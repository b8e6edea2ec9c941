/*
 * On click, steps the reward screen back: a pending left or right selection is cancelled, the
 * choice or all-unlocked screen is dismissed, and Exit or Invalid only logs a warning.
 */
using UnityEngine;

public class RewardOptionBackButton : MonoBehaviour
{
    [SerializeField]
    private RewardOptionUI m_rewardOptionUI;
    private void OnClick()
    {
        switch (m_rewardOptionUI.CurrentState)
        {
            case RewardOptionUI.State.LeftRewardSelected:
            case RewardOptionUI.State.RightRewardSelected:
                m_rewardOptionUI.CancelSelectedOption();
                break;

            case RewardOptionUI.State.SelectReward:
            case RewardOptionUI.State.AllRewardsUnlocked:
                m_rewardOptionUI.Dismiss();
                break;

            default:
                DebugLogManager.LogWarning("State " + m_rewardOptionUI.CurrentState + " not handled!", DebugLogManager.Category.Ui);
                break;
        }
    }
}
