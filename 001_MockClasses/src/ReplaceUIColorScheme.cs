using UnityEngine;

/// <summary>
/// Swaps the UI to its own colour scheme while its screen shows, and back to the player's drive
/// UI scheme afterwards.
/// </summary>
public class ReplaceUIColorScheme : MonoBehaviour
{
    [SerializeField] private string m_schemeName;

    /// <summary>
    /// Without a ColorSchemeConfigurator in the scene the colours stay as they are.
    /// </summary>
    public void ApplyColorSchemeReplacement() {
        ColorSchemeConfigurator configurator = ColorSchemeConfigurator.Instance;
        if (configurator != null) {
            configurator.SwitchColorScheme(m_schemeName);
        }
    }

    public void RevertToDefaultColorPalette() {
        ColorSchemeConfigurator configurator = ColorSchemeConfigurator.Instance;
        if (configurator != null) {
            configurator.LoadDefaultColorScheme();
        }
    }
}
