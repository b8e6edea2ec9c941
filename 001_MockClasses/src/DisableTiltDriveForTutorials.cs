/*
 * Blocks tilt driving while a tutorial is active: Start registers a condition with the assigned
 * tilt drive, and the condition passes only when there is no controller, no current tutorial, or
 * an inactive tutorial.
 */
using UnityEngine;

public class DisableTiltDriveForTutorials : MonoBehaviour {
	
	[SerializeField]
	TiltDrive m_tiltDrive;

	TutorialController m_tutorialController;

	void Start()
	{
		m_tutorialController = TutorialController.Instance;

		if (m_tiltDrive != null)
        {
			m_tiltDrive.AddTiltModeCondition(TutorialActive);
		}
	}

	void OnDestroy()
    {
		if (m_tiltDrive != null)
        {
			m_tiltDrive.RemoveTiltModeCondition(TutorialActive);
		}
	}

	bool TutorialActive()
    {
		return m_tutorialController == null || m_tutorialController.CurrentTutorial == null || !m_tutorialController.CurrentTutorial.IsActive;
	}
}
