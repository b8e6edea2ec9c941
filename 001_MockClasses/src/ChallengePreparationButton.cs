using UnityEngine;

/// <summary>
/// Attack this to a collider and remember to attach UICamera to the camera
/// that renders NGUI. Used in the menu to begin a challenge.
/// </summary>
public class ChallengePreparationButton
	: MonoBehaviour
{
	private MissionControl m_challengeControl;

	[SerializeField]
	private ChallengePreparationUI m_preparationUi;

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
		if (m_challengeControl == null || Challenge == null)
		{
			return;
		}

		// Display the pre screen
		m_preparationUi.ShowForChallenge(Challenge, m_challengeControl.StartChallenge);
	}

	#endregion
}
