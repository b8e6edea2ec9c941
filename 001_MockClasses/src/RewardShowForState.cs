/*
 * Keeps this GameObject active only while the reward screen's state is one of the inspector-listed
 * states, checking at Start and on every state change.
 */
using System.Linq;
using UnityEngine;

public class RewardShowForState : MonoBehaviour
{
    [SerializeField]
    private RewardOptionUI m_rewardOptionUI;

    [SerializeField]
    private RewardOptionUI.State[] m_statesToShowFor;

    private void Start()
    {
        if (m_rewardOptionUI != null)
        {
            m_rewardOptionUI.OnStateChanged += HandleStateChanged;
            // Deactivating does not unsubscribe, so a later matching state reactivates the object.
            ShowForState(m_rewardOptionUI.CurrentState);
        }
    }

    private void OnDestroy()
    {
        if(m_rewardOptionUI != null)
        {
            m_rewardOptionUI.OnStateChanged -= HandleStateChanged;
        }
    }

    private void ShowForState(RewardOptionUI.State state)
    {
        for (int i = 0; i < m_statesToShowFor.Count(); ++i)
        {
            if (state == m_statesToShowFor[i])
            {
                gameObject.SetActive(state == m_statesToShowFor[i]);
                return;
            }
        }
        // No match, including an empty list, deactivates it.
        gameObject.SetActive(false);
    }

    private void HandleStateChanged(RewardOptionUI.State state)
    {
        ShowForState(state);
    }
}
