/*
 * When the scene starts, this claims whatever rewards ChallengeCompleteListener still holds and
 * raises TrickRewardClaimed for a pending trick reward, so labels such as TrickRewardLabel can
 * show it. It then listens for later cores reward notifications and handles them the same way.
 * TrickRewardClaimedEventArgs carries the trick reward to subscribers.
 */
using System;
using UnityEngine;

public class TrickRewardClaimedEventArgs : EventArgs
{
    public TrickMissionReward TrickReward;
}

/// <summary>
/// Claims the rewards at the start of a scene.
/// </summary>
public class ClaimChallengeRewardOnStart : MonoBehaviour
{
    public event EventHandler<TrickRewardClaimedEventArgs> TrickRewardClaimed;

    private ChallengeCompleteListener m_challengeCompleteListener;

    [SerializeField]
    private UILabel m_trickRewardLabel;

    private void Start()
    {
        m_challengeCompleteListener = SingletonBehaviour<ChallengeCompleteListener>.Instance;

        if (m_trickRewardLabel != null)
        {
            m_trickRewardLabel.text = String.Empty;
        }

        if (m_challengeCompleteListener != null)
        {
            // The trick reward is read before claiming because the claim coroutine empties the
            // slot; the event below fires immediately, about three seconds before the trick is
            // actually applied.
            TrickMissionReward trickReward = m_challengeCompleteListener.PendingTrickReward;
            m_challengeCompleteListener.ClaimReward();
            // Subscribing after the claim keeps rewards already stored from being reported a
            // second time.
            m_challengeCompleteListener.OnCoresChallengeRewardAvailable += OnRewardAvailable;

            if (trickReward != null)
            {
                OnTrickRewardClaimed(new TrickRewardClaimedEventArgs{ TrickReward = trickReward });
            }
        }
    }

    private void OnDestroy()
    {
        if (m_challengeCompleteListener != null)
        {
            m_challengeCompleteListener.OnCoresChallengeRewardAvailable -= OnRewardAvailable;
        }
    }

    private void OnRewardAvailable(CoresMissionReward coresReward, ExperienceMissionReward xpReward, TrickMissionReward trickReward)
    {
        m_challengeCompleteListener.ClaimReward();

        if (trickReward != null)
        {
            OnTrickRewardClaimed(new TrickRewardClaimedEventArgs{ TrickReward = trickReward });
        }
    }

    /// <summary>
    /// The handler is copied to a local before the null check, so a subscriber leaving between the
    /// check and the call cannot cause a null invocation.
    /// </summary>
    protected virtual void OnTrickRewardClaimed(TrickRewardClaimedEventArgs e)
    {
        var handler = TrickRewardClaimed;
        if (handler != null)
        {
            handler(this, e);
        }
    }
}
