using System.Collections.Generic;

using UnityEngine;

using RennoVex.Internal.Control;

/// <summary>
/// This will take input and transfer the string to firmware control
/// </summary>
[RequireComponent(typeof(UIInput))]
public class FirmwareAccessInput : MonoBehaviour
{
    /// <summary>
    /// Called at awake
    /// </summary>
    void Awake()
    {
        m_input = GetComponent<UIInput>();

        GameUtils.EditorAssert(m_input != null, "Cannot find UIInput");
    }

    /// <summary>
    /// Since FirmwareControl is not ready at Awake, setup your data here if you need to.
    /// </summary>
    void Start()
    {
        SpheroApp app = SpheroApp.Instance;

        // Accesses the app without a null check; the app must exist by Start.
        m_firmwareControl = app.Sphero.FirmwareControl;

        GameUtils.EditorAssert(m_firmwareControl != null, "Cannot find FirmwareControl");
        if (m_firmwareControl == null)
        {
            return;
        }

        // Init the firmware access code in the UIInput
        m_input.value = m_firmwareControl.AccessCode;

        EventDelegate.Add(m_input.onSubmit, OnSubmit); 
    }

    /// <summary>
    /// Called right before this object is destroyed; use this to cleanup afterwards if needed.
    /// </summary>
    void OnDestroy()
    {
        if (m_input != null)
        {
            EventDelegate.Remove(m_input.onSubmit, OnSubmit);
        }
    }

    /// <summary>
    /// Called when this UIInput is submitted
    /// </summary>    
    void OnSubmit()
    {
        string accessCode = m_input.value;
        // The text is passed on unchecked, empty string included.
        m_firmwareControl.AccessCode = accessCode;
        DebugLogManager.LogInfo("Submitting access code", DebugLogManager.Category.AndroidTest);
    }

    /// <summary>
    /// Our input component
    /// </summary>
    private UIInput m_input;

    /// <summary>
    /// The firmware control we're connected to
    /// </summary>
    private FirmwareControl m_firmwareControl;
}
