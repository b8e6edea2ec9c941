using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;

/// <summary>
/// This script manages the toggle speed exponent toggle in the advanced settings screen.
/// </summary>
[RequireComponent(typeof(UIToggle))]
public class ExpoDriveToggle : MonoBehaviour
{
    /// <summary>
    /// Grabs components used by this script at awake.
    /// </summary>
    void Awake()
    {
        m_checkbox = GetComponent<UIToggle>();

        GameUtils.EditorAssert(m_checkbox != null, "Cannot find UIToggle");
    }

    /// <summary>
    /// On start, updates this toggle's state based on the information in the game settings, then registers for check changes.
    /// </summary>
    void Start()
    {
        SpheroApp app = SpheroApp.Instance;

        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
        if (app == null)
        {
            return;
        }
        
        m_settings = app.SettingsControl;
        GameUtils.EditorAssert(m_settings != null, "Cannot find SettingsControl");
        if (m_settings == null)
        {
            return;
        }
        
        // Set before subscribing, so loading the saved state does not write it back out.
        m_checkbox.value = m_settings.ExpoEnabled;

        EventDelegate.Add(m_checkbox.onChange, OnCheckedStateChanged);
    }

    /// <summary>
    /// When destroyed, removes the event handling from the checkbox.
    /// </summary>
    void OnDestroy()
    {
        if (m_checkbox != null)
        {
            EventDelegate.Remove(m_checkbox.onChange, OnCheckedStateChanged);
        }
    }

    /// <summary>
    /// When the checkbox is changed, updates the game settings and the drive control.
    /// </summary>
    void OnCheckedStateChanged()
    {
        m_settings.ExpoEnabled = m_checkbox.value;
        // Stores the setting and applies it to the live drive control at once.
        SpheroApp.Instance.DriveControl.SpeedExponential = m_checkbox.value;
    }

    /// <summary>
    /// UI checkbox toggle used to toggle the inclusion/exclusion of speed exponentials.
    /// </summary>
    private UIToggle m_checkbox;

    /// <summary>
    /// Settings control in which we store this value.
    /// </summary>
    private SettingsControl m_settings;
}
