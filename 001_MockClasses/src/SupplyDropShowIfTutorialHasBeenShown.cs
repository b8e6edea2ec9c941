/*
 * Deactivates this object while the supply drop tutorial is still needed; without app or settings
 * it is left unchanged.
 */
using UnityEngine;

public class SupplyDropShowIfTutorialHasBeenShown : MonoBehaviour
{
    private void Start ()
	{
	    SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;

	    if (app == null) return;

	    SettingsControl settings = app.SettingsControl;

	    if (settings == null) return;

	    gameObject.SetActive (!settings.NeedsSupplyDropTutorial);
	}
}
