/*
 * Points the OneTouchCalibrateButton on this object at a OneTouchCalibrate taken from a scene
 * singleton: LeftOneTouchCalibrate's when m_alwaysUseLeft is set, MainOneTouchCalibrate's
 * otherwise. The assignment happens once in Start, so the chosen singleton must already exist by
 * then.
 */
using UnityEngine;

/// <summary>
/// Configures this <see cref="OneTouchCalibrateButton"/> to call into <see cref="MainOneTouchCalibrate"/>.
/// </summary>
[RequireComponent(typeof(OneTouchCalibrateButton))]
public class ConfigureOneTouchCalibrateFromMain : MonoBehaviour
{
    /// <summary>
    /// When true, the left calibration singleton is used instead of the main one; it is read only
    /// in Start.
    /// </summary>
    [SerializeField] private bool m_alwaysUseLeft = false;

    void Start()
    {
        OneTouchCalibrateButton buttonCalibrate = GetComponent<OneTouchCalibrateButton>();
        GameUtils.EditorAssert(buttonCalibrate != null, "Cannot find OneTouchCalibrateButton");

        if (buttonCalibrate == null)
        {
            return;
        }

        if(this.m_alwaysUseLeft == true)
        {
            LeftOneTouchCalibrate leftOneTouchCalibrate = SingletonBehaviour<LeftOneTouchCalibrate>.Instance;
            GameUtils.EditorAssert(leftOneTouchCalibrate != null, "Cannot find LeftOneTouchCalibrate");

            if (leftOneTouchCalibrate == null)
            {
                return;
            }

            buttonCalibrate.OneTouchCalibrate = leftOneTouchCalibrate.OneTouchCalibrate;
        }
        else
        {
            MainOneTouchCalibrate mainCalibrate = SingletonBehaviour<MainOneTouchCalibrate>.Instance;
            GameUtils.EditorAssert(mainCalibrate != null, "Cannot find MainOneTouchCalibrate");

            // If the singleton is absent, the button keeps whatever OneTouchCalibrate it already
            // had.
            if (mainCalibrate == null)
            {
                return;
            }

            buttonCalibrate.OneTouchCalibrate = mainCalibrate.OneTouchCalibrate;
        }
    }
}
