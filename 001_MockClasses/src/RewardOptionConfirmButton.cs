/*
 * On click, redeems the reward screen's selected option through RewardOptionUI.
 */
using UnityEngine;

public class RewardOptionConfirmButton : MonoBehaviour
{
    [SerializeField]
    private RewardOptionUI m_rewardUI;

    private void OnClick()
    {
        m_rewardUI.PurchaseSelectedOption();
    }
}
