/*
 * Toggles push notifications from a button. Start reads the stored PushEnabled value and shows a
 * localized on or off label. Each click flips the value, saves it to settings and refreshes the
 * label.
 */
using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;

public class DisablePush : MonoBehaviour 
{
	[SerializeField] UILabel m_label;
    
	/// <summary>
	/// Positive means on. Clicks store 1 or -1, and zero or any negative value reads as off.
	/// </summary>
	private int setting;
	private Localizer localizer;

    private string pushOnKey = "ADV_SET_PUSHON";
    private string pushOffKey = "ADV_SET_PUSHOFF";

    void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        
        if (app == null) 
        {
            return;
        }

        SettingsControl settings = app.SettingsControl;
        
        if (settings == null)
        {
            return;
        }

        if (settings != null)
        {
            setting = settings.PushEnabled;
        }

        // UpdateLabel needs this localizer, so the label can only be updated after it is built.
        LocalizationPluginStrategy strategy = new LocalizationPluginStrategy();

        localizer = new Localizer();

        localizer.Strategy = strategy;
        
        UpdateLabel();
    }

	private void UpdateLabel()
    {
		string key;
        if (setting > 0)
        {
            key = pushOnKey;
        }
        else
        {
            key = pushOffKey;
        }
        
        string value = localizer.Localize(key);

        // A null or empty lookup leaves the label's current text as it is.
        if (value != null && value != string.Empty)
        {
            m_label.text = value;
        }
    }

    private void OnClick()
    {
        if (setting > 0)
        {
			setting = -1;
        }
        else
        {
			setting = 1;
        }

        UpdatePush();

        UpdateLabel();
    }

    void UpdatePush()
    {
        SpheroApp app = SpheroApp.Instance;
		
        if (app != null)
        {
			app.SettingsControl.PushEnabled = setting;
			
            // Only switching off reaches the push control; switching on just saves the setting.
            if (setting == -1)
            {
                app.PushControl.UnregisterPush();
            }
        }
    }
}
