using UnityEngine;


/// <summary>
/// Ignores the Handedness setting of the SettingsControl while active.
/// Reverts back to the original setting when destroyed.
/// </summary>
public class HandednessIgnoreWhileActive : MonoBehaviour
{
    private bool m_wasRightHanded;
    private SettingsControl m_settings;
            
    void Start()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

        m_settings = app.SettingsControl;
        GameUtils.EditorAssert(m_settings != null, "Cannot find SettingsControl");

        m_wasRightHanded = m_settings.IsRightHanded;
        // Forces left handed while this object exists; the old value is put back in OnDestroy.
        m_settings.IsRightHanded = false;
    }

    void OnDestroy()
    {
        // Restores the saved setting; this assumes Start ran and found the SettingsControl.
        m_settings.IsRightHanded = m_wasRightHanded;
    }
}
