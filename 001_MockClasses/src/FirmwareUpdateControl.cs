/*
 * Starts a forced firmware flash when the scene starts and loads a different scene depending on
 * the outcome. Start gathers StreamingControl, ConnectionControl and the robot's FirmwareControl,
 * returning early if any is missing. It then subscribes to firmware error, firmware success and
 * radio disconnect events, and calls StartUpdate, which stops acceleration streaming and collision
 * detection before calling FlashImage(true). An error calls StartUpdate again, success loads
 * _levelToLoadOnComplete, and a radio disconnect disconnects and loads
 * _levelToLoadOnDisconnection.
 */
using UnityEngine;

using RennoVex;
using RennoVex.Utils;
using RennoVex.Internal;
using RennoVex.Internal.Control;
using RennoVex.Internal.FirmwareUpdate;

/// <summary>
/// Monobehaviour that triggers a firmware update, and loads a different scene when complete.
/// Stops acceleration streaming and collision detection on the Robot before flashing.
/// </summary>	
public class FirmwareUpdateControl : MonoBehaviour
{
    [SerializeField]
    private string _levelToLoadOnComplete = string.Empty;
    
    [SerializeField]
    private string _levelToLoadOnDisconnection = "ConnectionScene";

    private StreamingControl m_streamingControl;

    private ConnectionControl m_connectionControl;

    private FirmwareControl m_firmwareControl;

    void Start()
    {
        DLog.Verbose("FirmwareUpdateControl - Start()");

        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        // Each early return leaves the later fields null. The unregister methods called from
        // OnDestroy check for null, so teardown still works.
        if (app == null)
        {
            return;
        }
        
        m_streamingControl = app.StreamingControl;
        if (m_streamingControl == null)
        {
            DLog.Error("Bailing - SC");
            return;
        }

        m_connectionControl = app.ConnectionControl;
        if (m_connectionControl == null)
        {
            DLog.Error("Bailing - CC");
            return;
        }

        m_firmwareControl = ((Robot)SingletonBehaviour<SpheroApp>.Instance.Sphero).FirmwareControl;
        if (m_firmwareControl == null)
        {
            DLog.Error("Bailing due to missing FirmwareControl");
            return;
        }

        // Handlers are attached before flashing starts, so that outcome events raised once the
        // flash is under way reach this component.
        RegisterFirmwareEventHandlers();
        RegisterConnectionEventHandlers();
        StartUpdate();
    }

	void OnDestroy()
    {
        UnregisterFirmwareEventHandlers();
        UnregisterConnectionEventHandlers();
    }

    private void StartUpdate()
    {
        DLog.Verbose("StartUpdate()");
        // Checked again here because StartUpdate is also called from the error handler, not only
        // from Start.
        if (m_streamingControl == null || m_firmwareControl == null)
        {
            DLog.Verbose("Bailing because streaming or firmware control are null now");
            return;
        }

        //Stop motion control and collision detections
        m_streamingControl.StopAccelerationStreaming();        
        m_streamingControl.StopCollisionDetection();
        
        DLog.Verbose("Force flashing image");
        // Passes true, which the log line above describes as forcing the flash.
        m_firmwareControl.FlashImage(true);
    }

    private void RegisterFirmwareEventHandlers()
    {
        if (m_firmwareControl == null)
        {
            DLog.Error("Not registering for firmware success or failure events!");
            return;
        }

        m_firmwareControl.OnFirmwareUpdateError += OnFirmwareUpdateFailed;
        m_firmwareControl.OnFirmwareUpdateSuccess += OnFirmwareUpdateSuccess;
    }


    private void RegisterConnectionEventHandlers()
    {
        // There is no null check here, because Start only calls this method after confirming that
        // m_connectionControl is set.
        m_connectionControl.RadioDisconnectedEvent += ConnectionControl_DisconnectedEvent;
    }

    void ConnectionControl_DisconnectedEvent(object sender, DisconnectedEventArgs e)
    {
        DLog.Error("Disconnected during Firmware Update - Disconnecting Connection Control");
        // The connection is torn down before the scene changes, then the disconnect scene is
        // loaded by name.
        m_connectionControl.Disconnect();

        DLog.Verbose("Re-loading Connection Screen");
        Application.LoadLevel(_levelToLoadOnDisconnection);
    }

    private void UnregisterConnectionEventHandlers()
    {
        if (m_connectionControl != null)
        {
            m_connectionControl.RadioDisconnectedEvent -= ConnectionControl_DisconnectedEvent;
        }
    }

    private void UnregisterFirmwareEventHandlers()
    {
        if (m_firmwareControl == null)
        {
            return;
        }

        m_firmwareControl.OnFirmwareUpdateError -= OnFirmwareUpdateFailed;
        m_firmwareControl.OnFirmwareUpdateSuccess -= OnFirmwareUpdateSuccess;
    }

    private void OnFirmwareUpdateFailed(Robot robot, FirmwareError message)
    {
        DLog.Error("Firmware update failed with message: " + message);
        // Each failure reruns the whole sequence, including stopping streaming and collision
        // detection again, and no retry count is kept.
        StartUpdate();
    }

    private void OnFirmwareUpdateSuccess(Robot robot)
    {
        GameUtils.LoadLevel(_levelToLoadOnComplete);
    }
}
