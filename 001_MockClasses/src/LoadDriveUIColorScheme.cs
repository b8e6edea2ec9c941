using UnityEngine;

/// <summary>
/// Sets up the DriveUI color scheme at Start() time.
/// </summary>
public class LoadDriveUIColorScheme : MonoBehaviour
{
    void Start()
    {
        // Each lookup below can return null. In that case the step is skipped quietly and the
        // current scheme stays as it is.
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app == null)
        {
            return;
        }
        SettingsControl control = app.SettingsControl;
        if (control == null)
        {
            return;
        }

        ColorSchemeConfigurator configurator = SingletonBehaviour<ColorSchemeConfigurator>.Instance;
        if (configurator == null)
        {
            return;
        }

        // Apply the preferences color scheme.
        configurator.SwitchColorScheme(control.DriveUIColorScheme);
    }
}
