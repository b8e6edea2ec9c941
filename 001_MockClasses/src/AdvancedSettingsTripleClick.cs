/*
 * Opens the advanced settings scene when the TripleClickButton on the same object reports a triple
 * click, and logs the visit to analytics.
 */
using UnityEngine;

[RequireComponent(typeof(TripleClickButton))]
public class AdvancedSettingsTripleClick : MonoBehaviour
{
    private const string kAdvancedSettingsScene = "AdvancedSettings";

    // Triple click button.
    private TripleClickButton m_button;

    //
    // MonoBehavior overrides.
    //
    void Awake()
    {
        m_button = GetComponent<TripleClickButton>();

        GameUtils.EditorAssert(m_button != null, "Cannot find TripleClickButton");
    }

    private void Start()
    {
        // Subscribes in Start, after Awake has fetched the button; OnDestroy checks for null
        // before unsubscribing in case the lookup failed.
        m_button.onTripleClick += OnTripleClick;
    }

    void OnDestroy()
    {
        if (m_button != null)
        {
            m_button.onTripleClick -= OnTripleClick;
        }
    }

    //
    // Input event handlers.
    //

    void OnTripleClick()
    {
        _ShowAdvancedSettings();
    }

    //
    // Utilties.
    //

    static void _ShowAdvancedSettings()
    {
        // The scene name is also the event key logged to analytics right after this load call.
        GameUtils.LoadLevel(kAdvancedSettingsScene);

        // Log analytics about advanced settings
        SpheroApp.Instance.AnalyticsControl.Log(kAdvancedSettingsScene, false);
    }
}
