/*
 * Hides the main calibration singleton's whitewash object once in Start; nothing happens when the
 * singleton or its whitewash is missing.
 */
using UnityEngine;

public class DisableCalibrationWhitewash : MonoBehaviour
{
    void Start()
    {
        MainOneTouchCalibrate calibration = SingletonBehaviour<MainOneTouchCalibrate>.Instance;

        if (calibration != null && calibration.Whitewash != null)
        {
            calibration.Whitewash.SetActive(false);
        }
    }
}
