using UnityEngine;

/// <summary>
/// Swaps the handedness in the SettingsControl each time it is clicked.
/// </summary>
public class HandednessSwapButton : MonoBehaviour
{
    private SettingsControl m_settings;
            
    void Start()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;

        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
        
        if (app != null)
        {
            m_settings = app.SettingsControl;
            GameUtils.EditorAssert(m_settings != null, "Cannot find SettingsControl");
        }
    }

    void OnClick()
    {
        // Each click inverts the setting; SettingsControl is expected to raise HandednessChanged
        // for listeners.
        m_settings.IsRightHanded = !m_settings.IsRightHanded;
    }
}
