using UnityEngine;

/// <summary>
/// Attack this to a collider and remember to attach UICamera to the camera
/// that renders NGUI. Used in the Challenge Preparation Screen to cancel.
/// </summary>
public class ChallengePreparationCancelButton
	: MonoBehaviour
{
	[SerializeField]
	private ChallengePreparationUI m_challengePreparationUi;

	#region MonoBehaviour

	/// <summary>
	/// Needs m_challengePreparationUi set in the inspector.
	/// </summary>
	private void OnClick()
	{
		m_challengePreparationUi.CancelChallenge();
	}

	#endregion
}
