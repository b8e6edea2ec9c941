using UnityEngine;

/// <summary>
/// Attack this to a collider and remember to attach UICamera to the camera
/// that renders NGUI. Refer to ChallengePreparationUI
/// </summary>
public class ChallengePreparationConfirmationButton
	: MonoBehaviour
{
	[SerializeField]
	private ChallengePreparationUI m_preparationUi;
	
	#region MonoBehaviour

	/// <summary>
	/// Needs m_preparationUi set in the inspector.
	/// </summary>
	private void OnClick()
	{
		m_preparationUi.StartChallenge();
	}
	
	#endregion
}
