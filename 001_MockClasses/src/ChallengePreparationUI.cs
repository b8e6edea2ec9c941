using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The screen shown before a challenge (or supply drop) starts: it shows the mission, and once
/// confirmed counts down m_countdownTime seconds, then hides and hands the mission to the start
/// action it was shown with. Cancelling hides it without starting anything.
/// </summary>
public class ChallengePreparationUI : MonoBehaviour
{
    public class MissionChangedEventArgs : EventArgs
    {
        public Mission Mission { get; set; }
    }

    public class CountdownTimeUpdatedEventArgs : EventArgs
    {
        public float CountdownTime { get; set; }
    }

    /// <summary>
    /// True from the moment the screen is shown until the challenge starts or is cancelled.
    /// </summary>
    public static bool UIActive { get; private set; }

    [SerializeField]
    private float m_countdownTime = 3f;

    private Action<Mission> m_onStart;
    private Mission m_mission;

    public event EventHandler<MissionChangedEventArgs> OnChallengeChanged;
    public event EventHandler<CountdownTimeUpdatedEventArgs> OnCountdownTimeUpdated;
    public event EventHandler OnCountdownFinished;

    public Mission Mission
    {
        get { return m_mission; }
        private set
        {
            m_mission = value;
            if (OnChallengeChanged != null)
            {
                OnChallengeChanged(this, new MissionChangedEventArgs { Mission = m_mission });
            }
        }
    }

    private bool IsCountingDown { get; set; }

    public void ShowForChallenge(Mission mission, Action<Mission> onStart)
    {
        StopAllCoroutines();
        IsCountingDown = false;
        m_onStart = onStart;
        gameObject.SetActive(true);
        UIActive = true;
        Mission = mission;
    }

    public void StartChallenge()
    {
        StartChallengeWithOverrideDelegate(m_onStart);
    }

    /// <summary>
    /// Counts down, then starts the shown mission with the given action instead of the one it was
    /// shown with.
    /// </summary>
    public void StartChallengeWithOverrideDelegate(Action<Mission> onStart)
    {
        if (IsCountingDown)
        {
            return;
        }

        IsCountingDown = true;
        StartCoroutine(Countdown(onStart));
    }

    public void CancelChallenge()
    {
        StopAllCoroutines();
        IsCountingDown = false;
        Hide();
    }

    private IEnumerator Countdown(Action<Mission> onStart)
    {
        float remaining = m_countdownTime;
        while (remaining > 0f)
        {
            if (OnCountdownTimeUpdated != null)
            {
                OnCountdownTimeUpdated(this, new CountdownTimeUpdatedEventArgs { CountdownTime = remaining });
            }
            yield return null;
            remaining -= Time.deltaTime;
        }

        IsCountingDown = false;
        if (OnCountdownFinished != null)
        {
            OnCountdownFinished(this, EventArgs.Empty);
        }

        Mission mission = Mission;
        Hide();
        if (onStart != null)
        {
            onStart(mission);
        }
    }

    private void Hide()
    {
        UIActive = false;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (gameObject.activeSelf)
        {
            UIActive = false;
        }
    }
}
