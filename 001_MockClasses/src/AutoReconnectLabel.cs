/*
 * Shows the auto-reconnect delay from an AutoReconnectSlider in a StringReplaceLabel, refreshing
 * on each slider change and unsubscribing on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class AutoReconnectLabel : MonoBehaviour
{
    private StringReplaceLabel m_label;

    [SerializeField] private AutoReconnectSlider m_slider;

    //
    // MonoBehavior overrides.
    //
    void Awake()
    {
        m_label = GetComponent<StringReplaceLabel>();

        GameUtils.EditorAssert(m_label != null, "Cannot find StringReplaceLabel");
    }

    void Start()
    {
        // Fills the label before subscribing; m_slider must be assigned by now, because this call
        // has no null check, unlike the registration.
        ReconnectValueChanged(m_slider.GetAutoreconnectDelay());
        RegisterEventHandlers();
    }

    void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    //
    // Utilities
    //
    private void RegisterEventHandlers()
    {
        if (m_slider != null)
        {
            m_slider.OnReconnectValueChanged += ReconnectValueChanged;
        }
    }
    
    private void UnregisterEventHandlers()
    {
        if (m_slider != null)
        {
            m_slider.OnReconnectValueChanged -= ReconnectValueChanged;
        }
    }

    void ReconnectValueChanged(int newValue)
    {
        SpheroApp app = SpheroApp.Instance;

        // Values above 253 mean reconnect is off, the same cutoff the slider applies when saving:
        // 254 or 255 shows OFF, while 100 shows 100. A missing app or disabled auto-reconnect also
        // shows OFF.
        if (newValue > 253 || app == null || !app.Sphero.ConfigurationControl.AutoReconnectIsOn)
        {
            m_label.SetValue("OFF");
        }
        else
        {
            m_label.SetValue(newValue);
        }
    }
}
