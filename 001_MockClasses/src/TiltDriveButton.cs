/*
 * A click switches the drive type from tilt to joystick and from any other type to tilt; with no
 * app it does nothing.
 */
using UnityEngine;

public class TiltDriveButton : MonoBehaviour
{
    SettingsControl m_settingsControl;

    void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            m_settingsControl = app.SettingsControl;
        }
    }

	void OnClick()
	{
		if (m_settingsControl == null)
        {
			return;
		}

		if (m_settingsControl.DriveControlType == DriveControlType.TILT)
        {
			m_settingsControl.DriveControlType = DriveControlType.JOYSTICK;

		}
        else
        {
			m_settingsControl.DriveControlType = DriveControlType.TILT;
		}
	}
}
