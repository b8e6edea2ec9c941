/*
 * Keeps a slider in step with a mission-availability monitor. The bar subscribes to the monitor's
 * progress and ready events, and on each one sets the slider to full when challenges are
 * available, or otherwise to the reported progress. Start falls back to MissionControl only if
 * nothing assigned a monitor first.
 */
using System;
using UnityEngine;

/// <summary>
/// A slider showing the progress toward the next challenge; full while a challenge is available.
/// It follows the mission control unless given another monitor.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class NextChallengeProgressBar : MonoBehaviour
{
    private UISlider m_slider;
    private IMissionAvailabilityMonitor m_monitor;

    public IMissionAvailabilityMonitor ChallengeAvailabilityMonitor
    {
        set
        {
            // The old monitor is unhooked first so handlers don't pile up when the monitor is
            // replaced; a null value leaves the bar listening to nothing.
            Unregister();
            m_monitor = value;
            if (m_monitor != null)
            {
                m_monitor.ProgressToNextMissionHasUpdated += HandleProgressUpdated;
                m_monitor.MissionsAreReady += HandleMissionsAreReady;
                ShowProgress();
            }
        }
    }

    private void Awake()
    {
        m_slider = GetComponent<UISlider>();
    }

    private void Start()
    {
        if (m_monitor == null)
        {
            ChallengeAvailabilityMonitor = LazySingletonBehaviour<MissionControl>.Instance;
        }
    }

    private void OnDestroy()
    {
        Unregister();
    }

    private void Unregister()
    {
        if (m_monitor != null)
        {
            m_monitor.ProgressToNextMissionHasUpdated -= HandleProgressUpdated;
            m_monitor.MissionsAreReady -= HandleMissionsAreReady;
        }
    }

    private void ShowProgress()
    {
        // The setter can run before Awake has found the slider; in that case nothing is shown
        // until the next event arrives.
        if (m_slider != null)
        {
            m_slider.value = m_monitor.HasAvailableChallenges ? 1f : m_monitor.ProgressToNextChallenge;
        }
    }

    private void HandleProgressUpdated(object sender, ProgressToNextChallengeUpdatedEventArgs e)
    {
        ShowProgress();
    }

    private void HandleMissionsAreReady(object sender, ChallengeReadyEventArgs e)
    {
        ShowProgress();
    }
}
