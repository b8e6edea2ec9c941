/*
 * On click, drops the reward screen's current selection and rebuilds its options.
 */
using UnityEngine;

public class RewardOptionCancelButton : MonoBehaviour
{
    [SerializeField]
    private RewardOptionUI m_rewardUI;

    private void OnClick()
    {
        m_rewardUI.CancelSelectedOption();
    }
}
