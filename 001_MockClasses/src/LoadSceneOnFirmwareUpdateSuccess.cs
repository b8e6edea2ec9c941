/*
 * Loads m_levelToLoad when the robot's FirmwareControl reports a successful update. Start fetches
 * the control and subscribes to OnFirmwareUpdateSuccess, and OnDestroy unsubscribes. Both steps
 * skip when no FirmwareControl was found, and then this component never loads the scene.
 */
using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;

/// <summary>
/// Load a scene if the firmware update is successful.
/// Only loads the scene if a firmware update succeeds.
/// </summary>	
public class LoadSceneOnFirmwareUpdateSuccess : MonoBehaviour
{
    [SerializeField]
    private string m_levelToLoad;

    private FirmwareControl m_firmwareControl;

    void Start()
    {
        // The cast to Robot is needed to reach FirmwareControl, and it throws if Sphero is not a
        // Robot.
        m_firmwareControl = ((Robot)SingletonBehaviour<SpheroApp>.Instance.Sphero).FirmwareControl;
        GameUtils.EditorAssert(m_firmwareControl != null, "Cannot find FirmwareControl");
        RegisterEventHandlers();
    }

	void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_firmwareControl != null)
        {
            m_firmwareControl.OnFirmwareUpdateSuccess += OnFirmwareUpdateSuccess;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_firmwareControl != null)
        {
            m_firmwareControl.OnFirmwareUpdateSuccess -= OnFirmwareUpdateSuccess;
        }
    }

    /// <summary>
    /// The robot argument is ignored, so any success event loads the scene.
    /// </summary>
    private void OnFirmwareUpdateSuccess(Robot robot)
    {
        GameUtils.LoadLevel(m_levelToLoad);
    }
}
