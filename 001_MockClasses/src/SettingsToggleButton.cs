/*
 * On click, toggles the settings panel, using the SettingsUI singleton when none was assigned.
 */
using UnityEngine;

public class SettingsToggleButton : MonoBehaviour
{
	[SerializeField]
	SettingsUI m_settingsUI = null;

	void Start()
	{
		if(m_settingsUI == null)
		{
			m_settingsUI = SettingsUI.Instance;
		}
	}

	void OnClick()
	{
		if(m_settingsUI != null)
		{
			m_settingsUI.Toggle();
		}

	}
	
}
