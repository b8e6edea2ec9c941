using UnityEngine;

/// <summary>
/// Button used to open Challenge Pause UI.
/// </summary>
public class ChallengePauseButton
	: MonoBehaviour
{
	private MissionControl m_challengeControl;

	[SerializeField]
	private ChallengePauseUI m_pauseUi;

	#region Properties

	public Mission Challenge { get; set; }

	#endregion

	#region MonoBehaviour

	private void Start()
	{
		m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
	}

	// If you have two cameras in the scene, make sure this script
	// is attached along with a Physics Raycaster to the camera
	// that renders the NGUI interface.
	private void OnClick()
	{
		// Falls back to the current mission only while no challenge is set; once set it is kept
		// for later clicks.
		if (Challenge == null)
		{
			Challenge = m_challengeControl.CurrentMission;
		}
		
		m_pauseUi.ShowForChallenge(Challenge);
	}

	#endregion
}
