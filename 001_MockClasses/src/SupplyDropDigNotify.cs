/*
 * Shows a repeating dig-available notification, with optional phone vibration, while a supply drop
 * game is running and the treasure distance reporter allows a dig. Game start, end and
 * treasure-found events from the SupplyDrop singleton set an in-progress flag and reset a frame
 * counter, while Update polls the reporter every frame. While digging is allowed it may vibrate
 * once every 45 frames and keeps the notification running; otherwise it resets the counter and
 * ends the notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controls Notifying the user their robot has a dig attempt available.
/// </summary>
public class SupplyDropDigNotify : MonoBehaviour
{
    [SerializeField]
    private NotifyWidget m_notifyWidget;

    private SupplyDrop m_supplyDrop;

    private SettingsControl m_settingsControl;

    private bool m_supplyDropInProgress;

    /// <summary>
    /// Frames left until the next vibration; zero or less means the next eligible frame vibrates.
    /// </summary>
    private int m_vibrateCount;

    private void Start ()
    {
        m_supplyDrop = SupplyDrop.Instance;
		
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null)
        {
            m_settingsControl = app.SettingsControl;
        }

        RegisterEventHandlers ();

        // Covers a game that began before the handlers were attached, since OnGameStarted will not
        // fire again for it.
        if (m_supplyDrop != null && m_supplyDrop.IsRunning)
        {
            HandleGameStarted ();
        }
    }

    private void RegisterEventHandlers ()
    {
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnGameStarted += HandleGameStarted;
            m_supplyDrop.OnGameEnded += HandleGameEnded;
            m_supplyDrop.OnTreasureFound += HandleOnTreasureFound;
        }
    }

    private void UnregisterEventHandlers ()
    {
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnGameStarted -= HandleGameStarted;
            m_supplyDrop.OnGameEnded -= HandleGameEnded;
            m_supplyDrop.OnTreasureFound -= HandleOnTreasureFound;
        }
    }

    private void HandleGameStarted ()
    {
        m_supplyDropInProgress = true;
    }

    private void HandleGameEnded(IEnumerable<SupplyDropTreasure> treasurelist)
    {
        m_supplyDropInProgress = false;
    }

	private void OnDestroy () {
		UnregisterEventHandlers ();		
	}	
	
	
    private void HandleOnTreasureFound (SupplyDropTreasure treasure)
    {
        // Resetting to zero makes the next dig opportunity vibrate at once instead of waiting out
        // the current interval.
        m_vibrateCount = 0;
    }

    private void Update ()
    {
        if (m_supplyDrop == null)
            return;

        TreasureDistanceReporter reporter = m_supplyDrop.TreasureDistanceReporter;

        if (reporter == null)
        {
            return;
        }

        if (reporter.CanDigForTreasure () && m_supplyDropInProgress)
        {
            if (m_vibrateCount <= 0)
            {
                if (ShouldVibrate())
                {
                    Vibrate();
                }

                // Example: set to 45 here and dropped to 44 below in the same frame, so the next
                // vibration comes 45 frames later.
                m_vibrateCount = 45;

                if (!m_notifyWidget.IsRunning)
                {
                    m_notifyWidget.StartNotification();
                }
            }
            m_vibrateCount--;
        }
        else
        {
            m_vibrateCount = 0;
            m_notifyWidget.EndNotification();
        }
    }

    private bool ShouldVibrate()
    {
        return m_settingsControl != null && m_settingsControl.DriveControlType != DriveControlType.TILT;
    }

    private void Vibrate()
    {
        Handheld.Vibrate();
    }
}
