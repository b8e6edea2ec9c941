/*
 * Handles a click on a pause control. The click is ignored while a started mission has an
 * auto-drive challenge part. Outside tilt mode it clears any pause, and in tilt mode it toggles
 * the driver's pause.
 */
using UnityEngine;

public class PauseTiltMode : MonoBehaviour
{
    ISpheroDriver m_driver;
    SettingsControl m_settings;

    MissionControl m_missionControl;

    bool m_tiltMode;

    void Start()
    {
        m_missionControl = MissionControl.Instance;

        SpheroApp app = SpheroApp.Instance;
        if (app == null)
        {
            return;
        }

        m_driver = app.DriveControl;
        m_settings = app.SettingsControl;
    }

    bool GetIsTiltMode()
    {
        if (m_settings == null)
        {
            return false;
        }
        return m_settings.DriveControlType == DriveControlType.TILT;
    }

    void OnClick()
    {
        if (AutoDriveMissionActive())
        {
            return;
        }

        if (m_driver == null)
        {
            return;
        }

        // Outside tilt mode a click can only unpause driving, never pause it.
        if (!GetIsTiltMode())
        {
            m_driver.PauseDriving(false);
            return;
        }

        TogglePause();
    }

    private bool AutoDriveMissionActive()
    {
        if (m_missionControl == null)
        {
            return false;
        }

        Mission mission = m_missionControl.CurrentMission;
        if (mission == null || !mission.IsStarted)
        {
            return false;
        }

        // A single auto-drive challenge part among the modifiers is enough to block the click.
        foreach (IMissionPart modifier in mission.Modifiers)
        {
            if (modifier is AutoDriveChallengePart)
            {
                return true;
            }
        }

        return false;
    }

    void TogglePause()
    {
        m_driver.PauseDriving(!m_driver.IsPaused);
    }
}
