/*
 * Resets the robot's soul after the user confirms in an Android alert. On yes, it stops sensor
 * streaming and starts the reset. When the reset-complete event arrives, it reinitializes the
 * robot. The first reconnection after that loads the configured scene. Each handler removes itself
 * once it fires, so the chain runs once per confirmation.
 */
using UnityEngine;

using RennoVex;

public class ResetSoulButton : MonoBehaviour 
{
	[SerializeField] string m_sceneToLoadAfterReset = "MainMenu";
	
	RennoVex.Sytavan m_sphero;
	AnalyticsControl m_analyticsControl;
	
	private void Start()
	{
		SpheroApp spheroApp = SpheroApp.Instance;
		// Without an app, both fields stay null, and a confirmed alert then skips the reset.
		if(spheroApp == null)
		{
			return;
		}
		
		m_analyticsControl = spheroApp.AnalyticsControl;
		m_sphero = spheroApp.Sphero;
		if(m_sphero == null)
		{
			return;
		}
	}
	
	private void OnClick()
	{
		ShowConfirmation();
	}
	
	/// <summary>
	/// Asks for confirmation; a confirmed reset stops sensor streaming, then subscribes to
	/// PersistentSoulReset before calling ResetSoul, so a completion raised at once is not missed.
	/// </summary>
	void ShowConfirmation()
	{
		Localizer localizer = Localizer.DefaultLocalizer;
		string title = localizer.Localize("RESET_SOUL_TITLE");
		string message = localizer.Localize("RESET_SOUL_CONFIRMATION");
		string yesString = localizer.Localize("YES");
		string noString = localizer.Localize("NO");

		// These handlers are added on every click. DismissConfirmation removes both after any
		// answer or cancel, so repeated clicks do not stack them.
		EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent += DismissConfirmation;
		EtceteraAndroid.showAlert(title, message, yesString, noString);
	}
	
	void DismissConfirmation()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent -= DismissConfirmation;
	}
	
	void OnAlertButtonClicked( string button )
	{
		Localizer localizer = Localizer.DefaultLocalizer;
		string yesString = localizer.Localize("YES");
		
		// The clicked button's label is compared with the localized yes text. Any other label only
		// dismisses the alert.
		if(button.Equals(yesString) && m_sphero != null)
		{
			m_sphero.SensorControl.StopDataStreaming();
			m_sphero.SoulControl.PersistentSoulReset += HandleSoulReset;
			
			DebugLogManager.Log("Resetting soul");
			m_sphero.SoulControl.ResetSoul();
			
			m_analyticsControl.Log( "ResetSoulPressed" );
		}
		
		DismissConfirmation();
	}
	
	void HandleSoulReset (Robot robot)
	{
		DebugLogManager.Log("Soul reset");
		
		// Unsubscribing here keeps a later reset event from reinitializing the robot again.
		m_sphero.SoulControl.PersistentSoulReset -= HandleSoulReset;
		// The subscription is added before ReInitialize, so a reconnection raised during
		// reinitialization is still caught.
		SpheroApp.Instance.ConnectionControl.ConnectedEvent += ConnectionControl_ConnectedEvent;
		DebugLogManager.Log("Invoking Robot.Reset()");
		robot.ReInitialize();

		m_analyticsControl.Log( "ResetSoulComplete" );
	}

	
	void ConnectionControl_ConnectedEvent (object sender, ConnectedEventArgs e)
	{
		DebugLogManager.Log("Robot reconnected, going to main menu.");
		// The handler is removed before the level load destroys this object, so the connection
		// control keeps no handler for it.
		SpheroApp.Instance.ConnectionControl.ConnectedEvent -= ConnectionControl_ConnectedEvent;
		Application.LoadLevel(m_sceneToLoadAfterReset);
	}
}
