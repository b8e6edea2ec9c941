using System.Collections.Generic;

using UnityEngine;

using RennoVex.Internal.Control;

[RequireComponent(typeof(UISlider))]
public class AutoSleepSlider : MonoBehaviour
{
    // Делегат метода, вызывающегося при смене значения задержки засыпания робота.
	public delegate void OnSleepValueChangedListener(int sleepValueMs);
    // Событие вызывыемое при смене значения задержки перехода робота в сон.
    public OnSleepValueChangedListener OnSleepValueChanged;

    // UI компонент слдайера.
    private UISlider m_slider;

    // Звено соединения с роботом.
    private ConfigurationControl m_configuration;
    
    // Звено состояния настроек
	private SettingsControl m_settings;

    // Диапазон изменения задержки перед переходом робота в сон.
    private float m_minValue = 60;
    /// <summary>
    /// The delay range is 60 to 6000; the slider maps linearly between these two ends.
    /// </summary>
    private float m_maxValue = 6000;

    //
    // MonoBehavior overrides.
    //
    void Awake()
    {
        m_slider = GetComponent<UISlider>();

        GameUtils.EditorAssert(m_slider != null, "Cannot find UISlider");
    }

    void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
        if (app == null)
        {
            return;
        }

        m_settings = app.SettingsControl;
        GameUtils.EditorAssert(m_settings != null, "Cannot find Settings");
        if (m_settings == null)
        {
            return;
        }

        m_configuration = app.Sphero.ConfigurationControl;
        GameUtils.EditorAssert(m_configuration != null, "Cannot find ConfigurationControl");

        int autosleepDelay = m_settings.AutoSleepTimer;
        // Обновляем слайдер значением задержки перехода робота в сон.
        m_slider.sliderValue = AutoSleepDelayToFloat(autosleepDelay);
        // Pushes the saved value to the robot as soon as the screen opens, even if the slider is
        // never touched.
        m_configuration.InactivityTimeout = autosleepDelay;
        EventDelegate.Add(m_slider.onChange, OnSliderChanged);
    }

    void OnDestroy()
    {
        if (m_slider != null)
        {
			EventDelegate.Remove(m_slider.onChange, OnSliderChanged);
        }
    }

	public int GetAutoSleepDelay()
	{
		if (m_settings != null) {
			return m_settings.AutoSleepTimer;
		}
		// With no settings available, the lowest delay is reported.
		return (int)m_minValue;
	}

	int FloatToAutoSleepDelay(float percent)
    {
        // For example 0.5 gives 0.5 × 5940 + 60 = 3030; the result is truncated toward zero.
        return (int)(percent * (m_maxValue - m_minValue) + m_minValue);
    }

    float AutoSleepDelayToFloat(int autoSleepDelay)
    {
        // Values outside 60 to 6000 are clamped to the ends of the slider.
        return Mathf.Clamp01((autoSleepDelay - m_minValue) / (m_maxValue - m_minValue));
    }

    //
    // Event handlers.
    //

    void OnSliderChanged()
    {
        int newValue = FloatToAutoSleepDelay(m_slider.value);

        // Both the robot and the saved settings are updated on every slider change.
        m_configuration.InactivityTimeout = newValue;

        // Обновляем значение таймера засыпания в сохраненных настройках.
        m_settings.AutoSleepTimer = newValue;

        if (OnSleepValueChanged != null)
        {
            OnSleepValueChanged(newValue);
        }
    }
}
