using System.Linq;

using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;
using RennoVex.Utils;

public class ReincarnateButton : MonoBehaviour
{
	[SerializeField] string m_okButtonKey = "YES";

	[SerializeField] string m_cancelButtonKey = "NO";

	[SerializeField] string m_messageKey = "MSG_REINCARNATION_CONFIRMATION";

	[SerializeField] string m_titleKey = "MSG_REINCARNATION_TITLE";

    // scene to load after successfully reincarnated
    [SerializeField] string m_sceneToLoadAfterReincarnation = "ConnectionScene";

    // final text from localization
    string m_titleText;

    // final text from localization
    string m_messageText;

    // final text from localization
    string m_okButtonText;

    // final text from localization
    string m_cancelButtonText;

    Sytavan m_sphero;
    ISoulControl m_soulControl;
    AnalyticsControl m_analyticsControl;
    
    //
    // MonoBehavior overrides.
    //

    void Start()
    {
        // Pick up shared data from the app.
        SpheroApp app = SpheroApp.Instance;
        
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
        if (app == null)
        {
            return;
        }

        m_sphero = app.Sphero;
        GameUtils.EditorAssert(m_sphero != null, "Cannot find Sphero");
        if (m_sphero == null)
        {
            return;
        }

        // Pick up independent data for this behavior.
        m_soulControl = m_sphero.SoulControl;
        // With no soul control, the strings and handlers are never set up and later clicks fail.
        if (m_soulControl == null)
        {
			return;
        }

        m_analyticsControl = app.AnalyticsControl;

        // Get the localized strings from the "Localization" interface.
        Localizer local = Localizer.DefaultLocalizer;
		m_titleText = local.Localize(m_titleKey);
        m_messageText = local.Localize(m_messageKey);
        m_okButtonText = local.Localize(m_okButtonKey);
        m_cancelButtonText = local.Localize(m_cancelButtonKey);

        // Register for events.
        RegisterEventHandlers();
    }

    void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    //
    // Input event handlers.
    //

    void OnClick()
    {
        ShowConfirmation();
    }
    
    //
    // Robot event handlers.
    //
    
    void RegisterEventHandlers()
    {
        if (m_sphero != null)
        {
            // Relies on m_soulControl being set; Start only gets here when it is.
            m_soulControl.OverwritePersistentSoulWithWebSoulComplete += SoulControlOnSoulReincarnateComplete;
        }
    }

    void UnregisterEventHandlers()
    {
        if (m_sphero != null && m_soulControl != null)
        {
            m_soulControl.OverwritePersistentSoulWithWebSoulComplete -= SoulControlOnSoulReincarnateComplete;
        }
    }

    void ShowConfirmation()
    {
        //Prompts to confirm reincarnation
        EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
        EtceteraAndroid.showAlert(m_titleText, m_messageText, m_okButtonText, m_cancelButtonText);
    }

    void DismissConfirmation()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
    }

    void OnAlertButtonClicked(string button)
    {
        // Matches the button by its localized label, so the OK and cancel texts must differ.
        if (button.Equals(m_okButtonText))
        {
            // send reincarnation
            m_soulControl.Reincarnate();
            m_analyticsControl.Log("GetSoulPressed", false);
        }
        // Unsubscribes for either answer so that later dialogs in the app do not start a
        // reincarnation.
        DismissConfirmation();
    }
    
    // Fired when OverwritePersistentSoulWithWebSoul completes.
    void SoulControlOnSoulReincarnateComplete(ISoulControl soulControl, bool success)
    {
        if (!success)
        {
            DLog.Error("Reincarnation failed!");
            return;
        }
        
        // Reset the robot and wait for it to come back online before changing the scene.
        RobotProvider.Instance.RobotChangedState += RobotProvider_RobotChangedState;
        m_sphero.ReInitialize();

        m_analyticsControl.Log("GetSoulComplete", false);
    }

    void RobotProvider_RobotChangedState(Robot robot, RobotState previousState, RobotState newState)
    {
        // Waits for this robot, by Bluetooth address, to reach Online; other robots and other
        // states are ignored.
        if (m_sphero.SerialNumber == robot.SerialNumber && newState == RobotState.Online)
        {
            // Removes the handler before loading the scene because RobotProvider outlives this
            // object.
            RobotProvider.Instance.RobotChangedState -= RobotProvider_RobotChangedState;
            
            // The robot is back online with its new identity.
			Application.LoadLevel(m_sceneToLoadAfterReincarnation);
        }
    }
}
