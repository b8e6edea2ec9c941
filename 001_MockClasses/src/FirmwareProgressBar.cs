/*
 * Drives a UISlider from firmware update progress. Awake caches the slider. Start resets the
 * slider to 0 and subscribes to OnFirmwareUpdateProgressChanged on the FirmwareControl of the
 * app's robot. Each progress event writes the value into the slider, and OnDestroy unsubscribes
 * only if Start found a FirmwareControl.
 */
using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;

/// <summary>
/// Monobehaviour to update the firware download progress.
/// </summary>	
[RequireComponent (typeof (UISlider))]
public class FirmwareProgressBar : MonoBehaviour
{
    private UISlider m_slider;

    private FirmwareControl m_firmware;

    void Awake()
    {
        m_slider = GetComponent<UISlider>();
        GameUtils.EditorAssert(m_slider != null, "cannot find UISlider");
    }

    void Start()
    {
        m_slider.value = 0.0f;

        // The explicit cast to Robot is needed to reach FirmwareControl, and it throws if Sphero
        // is not a Robot.
        m_firmware = ((Robot)SingletonBehaviour<SpheroApp>.Instance.Sphero).FirmwareControl;

        GameUtils.EditorAssert(m_firmware != null, "cannot find FirmwareControl");

        if (m_firmware == null)
        {
            return;
        }

        m_firmware.OnFirmwareUpdateProgressChanged += OnFirmwareProgressChanged;
    }

    void OnDestroy()
    {
        if (m_firmware != null)
        {
            m_firmware.OnFirmwareUpdateProgressChanged -= OnFirmwareProgressChanged;
        }
    }

    private void OnFirmwareProgressChanged(Robot robot, float progress)
    {
        // Progress is assigned unscaled, so it must already be on the slider's value scale.
        m_slider.value = progress;
    }
}
