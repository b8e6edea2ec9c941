using UnityEngine;

/// <summary>
/// Loads the default color scheme at Start() time.
/// </summary>
public class LoadDefaultColorSchemeOnLoad : MonoBehaviour
{
    void Start()
    {
        // No null check here, unlike LoadDriveUIColorScheme.
        SingletonBehaviour<ColorSchemeConfigurator>.Instance.LoadDefaultColorScheme();
    }
}
