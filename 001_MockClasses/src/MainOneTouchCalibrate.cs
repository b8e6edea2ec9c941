/*
 * Scene singleton giving read access to the main inspector-assigned OneTouchCalibrate and
 * whitewash object, used by the calibration-configuring and whitewash-hiding components.
 */
using UnityEngine;

public class MainOneTouchCalibrate : SingletonBehaviour<MainOneTouchCalibrate>
{
    [SerializeField]
    private OneTouchCalibrate m_calibrateButton;

    [SerializeField]
    private GameObject m_whitewash;

    public OneTouchCalibrate OneTouchCalibrate { get { return m_calibrateButton; } }
    public GameObject Whitewash { get { return m_whitewash; } }
}
