/*
 * On click, starts a delayed level load through the shared AnimationController and also aborts any
 * running macro and orbBasic program; each step is skipped when its singleton or drive control is
 * missing.
 */
using UnityEngine;

public class AnimationControllerLoadLevelOnClick : MonoBehaviour
{
    [SerializeField]
    private string m_levelName;

    private void OnClick()
    {
        var animationController = LazySingletonBehaviour<AnimationController>.Instance;
        if(animationController != null)
		{
        	animationController.LoadLevel(m_levelName);
		}

        var sytavanApp = SingletonBehaviour<SpheroApp>.Instance;

        if (sytavanApp != null)
        {
            DriveControl driveControl = sytavanApp.DriveControl;
            if (driveControl != null)
            {
                driveControl.AbortMacroAndOrbBasicProgram();
            }
        }
    }
}
