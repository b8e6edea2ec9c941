/*
 * When the object starts, aborts any running macro and orbBasic program, and skips this if the app
 * or its drive control is absent.
 */
using UnityEngine;

public class AbortMacroOnLoad : MonoBehaviour
{
	private void Start()
	{
        var sytavanApp = SingletonBehaviour<SpheroApp>.Instance;
		if (sytavanApp == null)
		{
			return;
		}
		
		var driveControl = sytavanApp.DriveControl;
		if (driveControl == null)
		{
			return;
		}
		
		driveControl.AbortMacroAndOrbBasicProgram();
	}
}
