/*
 * On click, aborts the running macro and orbBasic program through the app's drive control, and
 * does nothing if the app or its drive control is missing.
 */
using UnityEngine;

public class AbortMacroOnClick : MonoBehaviour
{
	private DriveControl m_driveControl;

	private void Start()
	{
        var sytavanApp = SingletonBehaviour<SpheroApp>.Instance;
        if (sytavanApp == null)
        {
            return;
        }
		m_driveControl = sytavanApp.DriveControl;
	}

	private void OnClick()
	{
		if (m_driveControl == null)
		{
			return;
		}

		m_driveControl.AbortMacroAndOrbBasicProgram();
	}
}
