/*
 * Stops joystick driving while a tutorial runs and restores it afterwards. Start subscribes to the
 * tutorial controller's start and end events; a starting tutorial that the optional
 * ShowElementsDuringTutorials does not allow cancels the joystick touch and pauses driving, and an
 * ending one resumes it. OnDestroy also resumes, so a pause made here is undone.
 */
using UnityEngine;

public class CancelJoystickOnTutorial : MonoBehaviour 
{
	[SerializeField]
	JoystickTouch m_joystick;
	[SerializeField]
	ShowElementsDuringTutorials m_showDuringTutorials;
	
	TutorialController m_tutorialController;
	
	DriveControl m_driveControl;
	/// <summary>
	/// Records whether this component paused driving, so only its own pause is undone and repeated
	/// starts do not pause twice.
	/// </summary>
	bool m_drivePaused;

	// Use this for initialization
	void Start () 
	{
		m_tutorialController = TutorialController.Instance;
		SpheroApp app = SpheroApp.Instance;
		if (app != null)
			m_driveControl = app.DriveControl;

		RegisterEventHandlers();
	}
	
	void OnDestroy()
	{
		UnregisterEventHandlers();
		ResumeDriving();
	}

	void RegisterEventHandlers()
	{
		if (m_tutorialController != null)
		{
			m_tutorialController.OnTutorialStarted += HandleTutorialStarted;
			m_tutorialController.OnTutorialEnded += HandleTutorialEnded;
		}
	}
	
	void UnregisterEventHandlers()
	{
		if (m_tutorialController != null)
		{
			m_tutorialController.OnTutorialStarted -= HandleTutorialStarted;
			m_tutorialController.OnTutorialEnded -= HandleTutorialEnded;
		}
	}

    private void HandleTutorialStarted(Tutorial tutorial)
    {
    	if (m_showDuringTutorials != null && m_showDuringTutorials.CanShowDuringTutorial(tutorial))
    		return;

    	m_joystick.CancelTouch();
        PauseDriving();            
    }

    private void HandleTutorialEnded(Tutorial tutorial, bool completed)
    {
        ResumeDriving();
    }

    private void PauseDriving()
    {
		if (m_drivePaused || m_driveControl == null)
			return;

		// In tilt mode driving is not paused and m_drivePaused stays false, so the later resume
		// does nothing.
		if (m_joystick.IsTilt())
			return;

        m_driveControl.PauseDriving(true);
        m_drivePaused = true;
    }
    
    private void ResumeDriving()
    {
        if (!m_drivePaused || m_driveControl == null)
            return;

		m_driveControl.PauseDriving(false);
        m_drivePaused = false;
    }
}
