/*
 * In Start, sets the toggle's state from the HasSound setting. A click flips HasSound and logs
 * SoundOn or SoundOff. Without an app, SettingsControl stays null and clicks do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggleButton))]
public class SoundToggleButton : MonoBehaviour 
{
    private UIToggleButton m_toggleButton;
    
    private SettingsControl SettingsControl { get; set; }
    
	void Start()
    {
        SpheroApp spheroApp = SpheroApp.Instance;
        
        if( spheroApp != null )
        {
            SettingsControl = SpheroApp.Instance.SettingsControl;
            m_toggleButton = GetComponent<UIToggleButton>();
            m_toggleButton.IsToggled = SettingsControl.HasSound;
        }
	}
    
    void OnClick()
    {
        if( enabled && SettingsControl != null )
        {
            SettingsControl.HasSound = !SettingsControl.HasSound;
            SpheroApp.Instance.AnalyticsControl.Log( SettingsControl.HasSound ? "SoundOn" : "SoundOff" );
        }
    }
}
