/*
 * On click, loads one of two inspector-set levels depending on whether the app settings report
 * main menu support; the settings are fetched once in Start.
 */
using UnityEngine;

public class LoadLevelOnClickIfMainMenuSupported : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Level to load if the main menu is supported")]
    private string m_supportedLevelToLoad;

    [SerializeField]
    [Tooltip("Level to load if the main menu is not supported")]
    private string m_unsupportedLevelToLoad;

    private SettingsControl m_settings;

    // Use this for initialization
    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app == null)
        {
            return;
        }

        m_settings = app.SettingsControl;
    }

    private void OnClick()
    {
        // Null before Start runs or when no SpheroApp existed then, so the click loads neither
        // level.
        if (m_settings == null)
        {
            return;
        }

        GameUtils.LoadLevel(m_settings.SupportsMainMenu ? m_supportedLevelToLoad : m_unsupportedLevelToLoad);
    }
}
