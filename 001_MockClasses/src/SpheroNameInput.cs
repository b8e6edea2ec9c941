/*
 * Holds the UIInput on the same object and the app's settings, and can fill the box from those
 * settings. The placeholder always gets the default name. The text gets the stored name only once
 * a name has been set.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class SpheroNameInput : MonoBehaviour
{
	[SerializeField]
	private string m_defaultName = "Name Sphero";

	private UIInput m_inputBox;
	private SettingsControl m_settings;

    private void Awake()
	{
		m_inputBox = GetComponent<UIInput>();
		GameUtils.EditorAssert( m_inputBox != null, "Cannot find a suitable UIInput" );
	}

	private void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
		// Without the app, m_settings stays null, and the settings check in SyncFromSettings then
		// leaves the text untouched.
		if ( app == null )
		{
			return;
		}
		m_settings = app.SettingsControl;
		GameUtils.EditorAssert( m_settings != null, "Cannot find SettingsControl" );
	}

	private void SyncFromSettings()
	{
		m_inputBox.defaultText = m_defaultName;
		if ( m_settings && m_settings.SpheroHasBeenNamed )
		{
			m_inputBox.text = m_settings.SpheroName;
		}
	}
}
