/*
 * Shows the running challenge's icon, remaining time and progress by following an
 * IMissionViewMonitor. ShowForChallenge swaps the monitor: it unsubscribes the old one's icon,
 * time and progress events, subscribes the new one and copies its current values once. It then
 * switches the display's child objects and the ChallengeDrive element group on when a monitor is
 * given. Passing null, as OnDestroy does, detaches the handlers and hides everything. Start
 * reapplies ChallengeActive so visibility matches any state set before Start ran.
 */
using System;
using System.Diagnostics;

public class ActiveChallengeDisplay : MissionDisplay
{
    /// <summary>
    /// Write-only: the mission goes straight to the pause button and is not kept here.
    /// </summary>
    public Mission Challenge { set { m_pauseButton.Challenge = value; } }
    public bool ChallengeActive { get; private set; }

    [UnityEngine.SerializeField]
    private ChallengeIconSprite m_iconSprite;

    [UnityEngine.SerializeField]
    private StringReplaceLabel m_timeLabel;

    [UnityEngine.SerializeField]
    private UISlider m_progressSlider;

    [UnityEngine.SerializeField]
    private ChallengePauseButton  m_pauseButton;

    private IMissionViewMonitor m_challengeView;

    private void Start()
    {
        SetChallengeActive(ChallengeActive);
    }

    private void OnDestroy()
    {
        ShowForChallenge(null);
    }

    #region monitoring

    public override void ShowForChallenge(IMissionViewMonitor monitor)
    {
        // The monitor is attached first, so the labels already hold its values when the elements
        // become visible.
        SetChallengeViewMonitor(monitor);
        SetChallengeActive(monitor != null);
    }

    [Conditional("UNITY_EDITOR")]
    public void EDITORSetChallengeViewMonitor(IMissionViewMonitor monitor)
    {
        SetChallengeViewMonitor(monitor);
    }

    private void SetChallengeViewMonitor(IMissionViewMonitor monitor)
    {
        // Detaching first keeps the old monitor from updating this display after it is replaced;
        // passing the same monitor again just re-subscribes it once.
        if (m_challengeView != null)
        {
            UnregisterChallengeViewMonitorEventHandlers(m_challengeView);
        }

        m_challengeView = monitor;

        if (m_challengeView != null)
        {
            RegisterChallengeViewMonitorEventHandlers(m_challengeView);
            // The change events only report later updates, so the current values are copied now.
            ConfigureFromView(m_challengeView);
        }
    }

    private void ConfigureFromView(IMissionViewMonitor monitor)
    {
        SetIcon(monitor.Icon);
        SetTime(monitor.Time);
        SetProgress(monitor.Progress);
    }

    private void RegisterChallengeViewMonitorEventHandlers(IMissionViewMonitor monitor)
    {
        if (monitor == null)
        {
            return;
        }

        monitor.IconChanged += OnTitleChanged;
        monitor.TimeChanged += OnTimeChanged;
        monitor.ProgressChanged += OnProgressChanged;
    }

    private void UnregisterChallengeViewMonitorEventHandlers(IMissionViewMonitor monitor)
    {
        if (monitor == null)
        {
            return;
        }

        monitor.IconChanged -= OnTitleChanged;
        monitor.TimeChanged -= OnTimeChanged;
        monitor.ProgressChanged -= OnProgressChanged;
    }

    #endregion

    #region Display

    public void SetChallengeActive(bool active)
    {
        // The group manager may be missing; the flag and child visibility are still updated.
        ElementGroupManager groupManager = LazySingletonBehaviour<ElementGroupManager>.Instance;
        if (groupManager != null)
        {
            groupManager.ForceGroupEnabled(ElementGroupManager.Groups.ChallengeDrive, active);
        }

        ChallengeActive = active;
        SetElementsVisible(active);
    }

    private void SetElementsVisible(bool visible)
    {
        // Only direct children are toggled; this object stays active so it can still be switched
        // back on.
        foreach (UnityEngine.Transform t in this.transform)
        {
            t.gameObject.SetActive(visible);
        }
    }

    private void SetIcon(MissionIconId icon)
    {
        m_iconSprite.DrawIcon(icon);
    }

    private void SetTime(float time)
    {
        // Only the Minutes and Seconds components are shown: 125.7 s gives 2 and 5, and 3700 s
        // gives 1 and 40 because the hour is dropped.
        TimeSpan span = TimeSpan.FromSeconds(time);
        m_timeLabel.SetValue(span.Minutes, span.Seconds);
    }

    private void SetProgress(float progress)
    {
        m_progressSlider.sliderValue = progress;
    }

    private void OnTimeChanged(object sender, ChallengeTimeChangedEventArgs args)
    {
        SetTime(args.Time);
    }

    /// <summary>
    /// Handles the monitor's IconChanged event.
    /// </summary>
    private void OnTitleChanged(object sender, ChallengeIconChangedEventArgs args)
    {
        SetIcon(args.IconId);
    }

    private void OnProgressChanged(object sender, ChallengeProgressChangedEventArgs args)
    {
        SetProgress(args.Progress);
    }

    #endregion
}
