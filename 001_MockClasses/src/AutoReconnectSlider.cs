using System.Collections.Generic;

using UnityEngine;

using RennoVex.Internal.Control;

[RequireComponent(typeof(UISlider))]
public class AutoReconnectSlider : MonoBehaviour
{
    // Делегат метода, вызывающегося при смене значения таймера реконнекта.
    public delegate void OnReconnectValueChangedListener(int value);

    // UI компонент слдайера.
    private UISlider m_slider;

    // Звено настроек соединения с роботом.
    private ConfigurationControl m_configuration;

    /// <summary>
    /// Only the slider fraction is kept; the byte is worked out again when the screen closes.
    /// </summary>
    private float m_lastValue;

    // Событие вызывыемое при смене значения слайдера.
    public event OnReconnectValueChangedListener OnReconnectValueChanged;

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
        GameUtils.EditorAssert(app != null, "Cannot find ConnectionControl");
        if (app == null)
        {
            return;
        }

        var sphero = app.Sphero;
        GameUtils.EditorAssert(sphero != null, "Cannot find Sphero");
        if (sphero == null)
        {
            return;
        }

        m_configuration = sphero.ConfigurationControl;
        GameUtils.EditorAssert(m_configuration != null, "Cannot find ConfigurationControl");
        if (m_configuration == null)
        {
            return;
        }

        // Обновляем слайдер значением взятым из звена соединения с роботом.
        m_slider.sliderValue = GetAutoreconnectDelay() / 255f;
        m_lastValue = m_slider.sliderValue;

        RegisterEventHandlers();
    }

    void OnDestroy()
    {
        // Устанавливаем значение таймера соединения в звено соединения с роботом, если значение было изменеено.
        var newValue = (byte)(255f * m_lastValue);
        // Writes to the robot only once, on leaving the screen, and only if the value changed.
        if (newValue != GetAutoreconnectDelay())
        {
            // 254 or 255 turns auto reconnect off while still sending the byte.
            bool canAutoReconnect = newValue <= 253;

            // If Start returned early, m_configuration is null here and this throws while the
            // screen closes.
            m_configuration.SetAutoReconnectDelay(canAutoReconnect, newValue);
        }

        UnregisterEventHandlers();
    }

    //
    // Utilities
    //
    private void RegisterEventHandlers()
    {
        if (m_slider != null)
        {
            // Регистрируем обработку события смены значения слайдера.
            EventDelegate.Add(m_slider.onChange, OnSliderUpdated);
        }
    }
    
    private void UnregisterEventHandlers()
    {
        if (m_slider != null)
        {
            // Удаляем обработку события смены значения слайдера.
            EventDelegate.Remove(m_slider.onChange, OnSliderUpdated);
        }
    }

    // Получение значения таймера соединения из звена соединения с роботом, его значение.
    public int GetAutoreconnectDelay()
    {
        if (m_configuration == null)
        {
            return 0;
        }

        return m_configuration.AutoReconnectDelay;
    }

    // Обработка события смены позвоначения слайдера.
    void OnSliderUpdated()
    {
        var value = m_slider.value;

        // The cast truncates; for example a slider at 0.5 gives 127, not 128.
        var newValue = (byte)(255f * value);

        m_lastValue = value;

        // Если есть подписчики, вызываем событие смены значения таймера соединения.
        if (OnReconnectValueChanged != null)
        {
            OnReconnectValueChanged(newValue);
        }
    }
}
