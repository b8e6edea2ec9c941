/*
 * Starts a tutorial a fixed delay after another tutorial has been completed, and carries an
 * unfinished countdown over to the next session. Start subscribes to end events, lets the base
 * ReadFromDisk resume any saved countdown, and then starts a fresh countdown if the prerequisite
 * has already been viewed. Only one countdown coroutine runs at a time, so a resumed countdown
 * takes precedence. OnDestroy saves the time remaining through WriteToDisk.
 */
using UnityEngine;
using System.Collections;

public class StartTutorialAfterTutorialAndDelay : SaveStartTutorialCondition
{
    private const string kCountdownTimeRemainingKey = "CountdownRemaining";
    /// <summary>
    /// Serves both as "no countdown running" in m_countdownStartTime and as "nothing saved" on
    /// disk.
    /// </summary>
    private const float kCountdownNotStartedDelay = -1;

    [SerializeField]
    private Tutorial m_tutorialToWaitFor;

    [SerializeField]
    private Tutorial m_tutorialToShow;

    [SerializeField]
    private float m_editorDelay;

    private TutorialController m_controller;

    private Coroutine m_countdownCoroutine;

    private float m_countdownDuration;
    private float m_countdownStartTime = kCountdownNotStartedDelay;

    public override void Start()
    {
        m_controller = TutorialController.Instance;
        RegisterEventHandlers();

        // Must follow the controller lookup, because a resumed countdown calls the controller when
        // it fires.
        base.Start();

        if (PreviousTutorialHasBeenViewed() && m_controller.TutorialHasBeenViewed(m_tutorialToShow) == false)
        {
            StartTutorialCountdown(m_editorDelay);
        }
    }

    private bool PreviousTutorialHasBeenViewed()
    {
        // With no prerequisite tutorial assigned, the countdown starts on the first Start.
        return m_tutorialToWaitFor == null || m_controller.TutorialHasBeenViewed(m_tutorialToWaitFor);
    }

    public override void OnDestroy()
    {
        UnregisterEventHandlers();

        base.OnDestroy();
    }

    private void RegisterEventHandlers()
    {
        if (m_controller != null)
        {
            m_controller.OnTutorialEnded += OnTutorialEnded;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_controller != null)
        {
            m_controller.OnTutorialEnded -= OnTutorialEnded;
        }
    }

    private void OnTutorialEnded(Tutorial completedTutorial, bool completed)
    {
        // Compares by reference with the serialized asset and ignores ends that were not
        // completions.
        if (completedTutorial == m_tutorialToWaitFor
            && completed
            && m_controller.TutorialHasBeenViewed(m_tutorialToShow) == false)
        {
            StartTutorialCountdown(m_editorDelay);
        }
    }

    private void StartTutorialCountdown(float timeRemaining)
    {
        // Calls made while a countdown is running are ignored, so the first delay wins.
        if (m_countdownCoroutine == null)
        {
            m_countdownCoroutine = StartCoroutine(StartTutorialAfterDelay(m_tutorialToShow, timeRemaining));
        }
    }

    private IEnumerator StartTutorialAfterDelay(Tutorial tutorial, float delay)
    {
        m_countdownDuration = delay;
        m_countdownStartTime = Time.time;

        if (delay > 0)
        {
            // A zero or negative delay, such as a saved negative remainder, starts trying at once.
            yield return new WaitForSeconds(delay);
        }

        // Retries every frame until the controller accepts the tutorial. The countdown still
        // counts as running meanwhile, so the time remaining keeps falling below zero.
        while (m_controller.StartTutorial(tutorial) == false)
        {
            yield return null;
        }

        // Resetting here makes WriteToDisk store the sentinel, so the countdown is not resumed
        // once the tutorial has started.
        m_countdownStartTime = kCountdownNotStartedDelay;
        m_countdownCoroutine = null;
    }

    protected override void WriteToDisk()
    {
        if (m_countdownStartTime != kCountdownNotStartedDelay)
        {
            float countdownTime = Time.time - m_countdownStartTime;
            // A 30-second countdown started at time 100 and saved at 112 gives 18 remaining.
            // ReadFromDisk later restarts it as a new 18-second delay.
            float timeRemaining = m_countdownDuration - countdownTime;
            WriteCountdownTimeRemaining(timeRemaining);
        }
        else
        {
            WriteCountdownTimeRemaining(kCountdownNotStartedDelay);
        }
    }

    protected override void ReadFromDisk()
    {
        float timeRemaining = ReadCountdownTimeRemaining();

        if (timeRemaining != kCountdownNotStartedDelay)
        {
            StartTutorialCountdown(timeRemaining);
        }
    }

    private void WriteCountdownTimeRemaining(float timeRemaining)
    {
        WriteFloat(m_tutorialToShow.Id, kCountdownTimeRemainingKey, timeRemaining);
    }

    private float ReadCountdownTimeRemaining()
    {
        return ReadFloat(m_tutorialToShow.Id, kCountdownTimeRemainingKey, kCountdownNotStartedDelay);
    }
}
