/*
 * Keeps a toggle button showing whether the drive type setting is tilt. It is set on Start,
 * updated on each drive type change, and unsubscribed on destroy.
 */
using UnityEngine;

[RequireComponent (typeof (UIToggleButton))]
public class ToggleOnDriveModeChange : MonoBehaviour
{
	private UIToggleButton m_toggleButton;

	private SettingsControl m_settings;

	void Awake()
	{
		m_toggleButton = GetComponent<UIToggleButton>();	
	}

	void Start ()
	{
		SpheroApp app = SpheroApp.Instance;
		if (app == null) {
            return;
        }
		m_settings = app.SettingsControl;

        if (m_settings == null) {
            return;
        }
		m_settings.DriveControlTypeChanged += HandleDriveControlTypeChanged;
		m_toggleButton.IsToggled = m_settings.DriveControlType == DriveControlType.TILT;
	}

	void HandleDriveControlTypeChanged (object sender, DriveControlTypeChangedEventArgs e)
	{
		// Reads the current setting rather than the event arguments.
		m_toggleButton.IsToggled = m_settings.DriveControlType == DriveControlType.TILT;
	}

	void OnDestroy()
	{
		if (m_settings != null) {
			m_settings.DriveControlTypeChanged -= HandleDriveControlTypeChanged;
        }
	}
}
