/*
 * Queues treasures from the SupplyDrop linked event and reveals them one at a time in a panel.
 * Each entry records, from the time it was queued, when its linking phase ends and when it should
 * hide. A single coroutine drains the queue: it shows the linking foreground until the display
 * time, raises OnShouldShowTreasure, then shows the reward foreground for at least the display
 * duration. The panel fades in when the coroutine starts and fades out once the queue is empty,
 * with m_showingTreasure keeping a single coroutine in charge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Displays rewards in the notice
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class SupplyDropRewardNotice : MonoBehaviour
{
    public delegate void ShouldShowTreasureDelegate (SupplyDropTreasure treasure);

    [SerializeField]
    private UIWidget m_linkingForeground;

    [SerializeField]
    private UIWidget m_rewardForeground;

    [SerializeField]
    private TweenAlpha m_alphaTweenIn;

    [SerializeField]
    private TweenScale m_scaleTweenIn;

    [SerializeField]
    private TweenAlpha m_alphaTweenOut;

    [SerializeField]
    private float m_linkingDisplayTime = 2.0f;

    [SerializeField]
    private float m_displayTime = 1.0f;

    private SupplyDrop m_supplyDrop;

    private UIPanel m_panel;

    public event ShouldShowTreasureDelegate OnShouldShowTreasure;

    private bool m_showingTreasure;

    private readonly Queue<SupplyDropTreasureDisplay> m_treasureQueue = new Queue<SupplyDropTreasureDisplay> ();

    /// <summary>
    /// Times are absolute Time.time values; example: queued at t=10 with the defaults 2.0 and 1.0
    /// gives DisplayTime 12 and HideTime 13.
    /// </summary>
    private struct SupplyDropTreasureDisplay
    {
        public float DisplayTime;
        public float HideTime;
        public SupplyDropTreasure Treasure;
    }

    private void Start ()
    {
        EventDelegate.Add (m_alphaTweenOut.onFinished, HandleFinishedAnimatingOut);

        m_supplyDrop = SupplyDrop.Instance;
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnLinked += HandleOnLinked;
        }

        m_panel = GetComponent<UIPanel>();

        SetVisibility(false);
    }

    private void HandleOnLinked (SupplyDropTreasure treasure)
    {
        Show (treasure);
    }

    private void OnDestroy ()
    {
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnLinked -= HandleOnLinked;
        }
    }

    public void Show (SupplyDropTreasure treasure)
    {
        ScheduleDisplay (treasure);
    }

    private void ScheduleDisplay (SupplyDropTreasure treasure)
    {
        m_treasureQueue.Enqueue (new SupplyDropTreasureDisplay ()
        {
                DisplayTime = Time.time + m_linkingDisplayTime,
                HideTime = Time.time + m_linkingDisplayTime + m_displayTime,
                Treasure = treasure
        });

        // A treasure queued while the coroutine runs is picked up by its while loop, so no second
        // coroutine is started.
        if (!m_showingTreasure)
        {
            StartCoroutine (ServiceTreasureQueue ());
        }
    }

    private IEnumerator ServiceTreasureQueue ()
    {
        if (m_showingTreasure)
        {
            yield break;
        }

        m_showingTreasure = true;

        AnimateIn ();

        while (m_treasureQueue.Count > 0)
        {
            SupplyDropTreasureDisplay treasure = m_treasureQueue.Dequeue ();
            // Clamped at zero because an entry queued behind others may already be past its
            // linking time, and it then goes straight to the reward.
            float linkingDelay = Mathf.Max (0.0f, treasure.DisplayTime - Time.time);

            if (linkingDelay > 0.0f)
            {
                m_rewardForeground.alpha = 0.0f;
                m_linkingForeground.alpha = 1.0f; 
                yield return new WaitForSeconds (linkingDelay);
            }

            // A null treasure still takes its linking wait but shows no reward.
            if (treasure.Treasure == null)
            {
                continue;
            }

            if (OnShouldShowTreasure != null)
            {
                OnShouldShowTreasure (treasure.Treasure);
            }

            // Never shorter than m_displayTime, even when HideTime has already passed because
            // earlier entries took longer.
            float hideDelay = Mathf.Max(m_displayTime, treasure.HideTime - Time.time);
            
            m_rewardForeground.alpha = 1.0f;
            m_linkingForeground.alpha = 0.0f; 

            yield return new WaitForSeconds (hideDelay);
        }

        AnimateOut ();

        // Cleared after the fade-out starts, so the next Show launches a fresh coroutine that
        // fades in again.
        m_showingTreasure = false;
    }

    private void AnimateIn ()
    {
        m_alphaTweenOut.enabled = false;
        m_alphaTweenIn.ResetToBeginning ();
        SetVisibility (false);
        m_alphaTweenIn.PlayForward ();
    }

    private void AnimateOut ()
    {
        m_alphaTweenOut.ResetToBeginning ();
        m_alphaTweenOut.PlayForward ();
    }

    private void HandleFinishedAnimatingOut ()
    {
    }

    private void ResetAnimations ()
    {
        m_alphaTweenIn.ResetToBeginning ();
        m_alphaTweenOut.ResetToBeginning ();
    }

    private void SetVisibility (bool visible)
    {
        if (visible)
        {
            m_panel.alpha = 1.0f;
        }
        else
        {
            m_panel.alpha = 0.0f;
        }
    }
}
