/*
 * On click, selects the left or right reward option, chosen by the inspector flag m_isLeft.
 */
using UnityEngine;

public class RewardOptionSelectButton : MonoBehaviour
{
    [SerializeField]
    private bool m_isLeft;

    [SerializeField]
    private RewardOptionUI m_rewardOptionUI;

    private void OnClick()
    {
        m_rewardOptionUI.SelectOption(m_isLeft);
    }
}
