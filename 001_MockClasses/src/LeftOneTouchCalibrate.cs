/*
 * Scene singleton giving read access to an inspector-assigned OneTouchCalibrate and whitewash
 * object; ConfigureOneTouchCalibrateFromMain uses it when m_alwaysUseLeft is set.
 */
using UnityEngine;

public class LeftOneTouchCalibrate : SingletonBehaviour<LeftOneTouchCalibrate>
{
    [SerializeField]
    private OneTouchCalibrate m_calibrateButton;

    [SerializeField]
    private GameObject m_whitewash;

    public OneTouchCalibrate OneTouchCalibrate
    {
        get { return m_calibrateButton; }
    }

    public GameObject Whitewash
    {
        get { return m_whitewash; }
    }
}
