using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;
using RennoVex.Responses;

/// <summary>
/// Load a scene after a check to see if there's a firmware update argument.
/// Only loads the scene if a firmware update is needed and there is one available.
/// </summary>	
public class LoadSceneOnFirmwareAvailable : MonoBehaviour
{
    [SerializeField]
    private string m_levelToLoad;

    private FirmwareControl m_firmwareControl;

    private SettingsControl m_settings;

    /// <summary>
    /// The flag lets only the first versioning response act, so later responses cannot reload the
    /// scene or check again.
    /// </summary>
    private bool m_alreadyCheckedThisSession;

    void Start()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;

        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
        if (app == null)
        {
            return;
        }

        m_firmwareControl = ((Robot)SingletonBehaviour<SpheroApp>.Instance.Sphero).FirmwareControl;
        GameUtils.EditorAssert(m_firmwareControl != null, "Cannot find FirmwareControl");

        m_settings = app.SettingsControl;

        GameUtils.EditorAssert(m_settings != null, "Cannot find SettingsControl");

        RegisterEventHandlers();

        // Trick the RVP into getting the model and rev numbers
        ((Robot)app.Sphero).RobotReceivedResponse += HandleRobotReceivedResponse;
        ((Robot)app.Sphero).WriteMessage(new DeviceMessage(new DeviceCommandId(0, 2), new byte[0]));
    }

    private void HandleRobotReceivedResponse(Robot robot, Response response)
    {
        if(m_alreadyCheckedThisSession)
        {
            return;
        }

        if (response is GetVersioningResponse)
        {
            GetVersioningResponse versioning = response as GetVersioningResponse;

            if (versioning.Versioning.RequiresFirmwareUpdate())
            {
                // If the robot reports it needs an update, the update scene loads at once without
                // asking the server.
                m_alreadyCheckedThisSession = true;
                GameUtils.LoadLevel(m_levelToLoad);

            }
            else
            {
                //check the update only after we do the round VP check, so we reject incompatible updates
                m_alreadyCheckedThisSession = true;
                // The server check runs only when the versioning itself does not require an
                // update.
                m_firmwareControl.CheckForUpdate(true);
            }
        }
    }

    void OnDestroy()
    {
        UnregisterEventHandlers();
        // The flag is cleared on destroy, but the ReceivedResponse handler added in Start is not
        // removed here.
        m_alreadyCheckedThisSession = false;
    }

    private void RegisterEventHandlers()
    {
        if (m_firmwareControl != null)
        {
            m_firmwareControl.OnFirmwareUpdateCheckForUpdateResponse += OnUpdateAvailable;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_firmwareControl != null)
        {
            m_firmwareControl.OnFirmwareUpdateCheckForUpdateResponse -= OnUpdateAvailable;
        }
    }

    /// <summary>
    /// The bool carries the check result; when false, the current scene stays.
    /// </summary>
    private void OnUpdateAvailable(Robot robot, bool needsUpdate)
    {
        // Don't load the firmware update scene until we've connected, checked for updates, and determined that an update is available. 
        if (needsUpdate)
        {
            GameUtils.LoadLevel(m_levelToLoad);
        }
    }
}
