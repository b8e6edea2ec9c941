/*
 * Writes "Unlocked: " plus the trick's name into this object's label when the linked
 * ClaimChallengeRewardOnStart raises TrickRewardClaimed. Subscribing in Awake puts the handler in
 * place before the claimer's Start can raise the event.
 */
using UnityEngine;

public class TrickRewardLabel : MonoBehaviour
{
    [SerializeField]
    private ClaimChallengeRewardOnStart m_claimChallengeReward;

    private UILabel m_label;

    private void Awake()
    {

        if (m_claimChallengeReward != null)
        {
            m_claimChallengeReward.TrickRewardClaimed += HandleTrickRewardClaimed;
        }

        // The label must be on this same object; it is looked up once and used by every later
        // event.
        m_label = GetComponent<UILabel>();
    }

    private void HandleTrickRewardClaimed(object sender, TrickRewardClaimedEventArgs e)
    {
        m_label.text = "Unlocked: " + e.TrickReward.Name;
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        if(m_claimChallengeReward != null)
        {
            m_claimChallengeReward.TrickRewardClaimed -= HandleTrickRewardClaimed;
        }
    }
}
