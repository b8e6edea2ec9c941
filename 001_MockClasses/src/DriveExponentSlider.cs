using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;

/// <summary>
/// Displays and takes input for the speed exponent.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class DriveExponentSlider : MonoBehaviour
{
    /// <summary>
    /// Called at awake; gets the slider component.
    /// </summary>
    void Awake()
    {
        // The event is hooked in Start whether or not the app exists, so the slider must be
        // present.
        m_slider = GetComponent<UISlider>();
    }

    /// <summary>
    /// Called on start; gets the values from the values from the various components and updates the input.
    /// </summary>
    void Start()
    {
        m_driveControl = null;
        
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            m_driveControl = app.DriveControl;

            // Convert the exponent into a middle value.
            float speedExponent = m_driveControl.SpeedExponent;
            float subtractedMin = speedExponent - m_minimum;
            float diff = m_maximum - m_minimum;
            // For example an exponent of 1.75 with range 0.5 to 3 gives 1.25 / 2.5 = 0.5.
            float middle = subtractedMin / diff;

            // Set the new slider values.
            m_slider.value = middle;
        }
        
        EventDelegate.Add (m_slider.onChange, OnSliderChange);
    }

    /// <summary>
    /// Event handler for the slider's value change event.
    /// </summary>
    void OnSliderChange()
    {
        // When the slider changes, calculate the new exponent and set it.
        float currentMiddle = m_slider.value;
        float newDiff = m_maximum - m_minimum;
        // The reverse map; 0.5 gives 2.5 × 0.5 + 0.5 = 1.75.
        float newSpeedExponent = newDiff * currentMiddle + m_minimum;
        
        SetSpeedExponent(newSpeedExponent);
    }

    /// <summary>
    /// Updates the DriveControl if available, and the display if available.
    /// </summary>
    /// <param name="val">The new exponent value.</param>
    void SetSpeedExponent(float val)
    {
        if (m_driveControl != null)
        {
            m_driveControl.SpeedExponent = val;
        }

        if (m_label != null)
        {
            m_label.text = val.ToString();
        }
    }

    /// <summary>
    /// When destroyed, removes the event handling from the input.
    /// </summary>
    void OnDestroy()
    {
        if (m_slider != null)
        {
            EventDelegate.Remove (m_slider.onChange, OnSliderChange);
        }
    }

    /// <summary>
    /// The drive control into which to send input data.
    /// </summary>
    private DriveControl m_driveControl;

    /// <summary>
    /// The label into which to display exponent values.
    /// </summary>
    [SerializeField]
    private UILabel m_label;

    /// <summary>
    /// The minimum allowable exponent value.
    /// </summary>
    [SerializeField]
    private float m_minimum = 0.5f;

    /// <summary>
    /// The maximum allowable exponent value.
    /// </summary>
    [SerializeField]
    private float m_maximum = 3;

    /// <summary>
    /// The slider for the exponent.
    /// </summary>
    private UISlider m_slider;
}
