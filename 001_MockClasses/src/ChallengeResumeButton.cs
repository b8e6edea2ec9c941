using UnityEngine;

/// <summary>
/// Resume button for challenge pause. Uses ChallengePauseUI for interplay
/// between other components.
/// </summary>
public class ChallengeResumeButton
	: MonoBehaviour

{
	[SerializeField]
	private ChallengePauseUI m_pauseUi;

	#region MonoBehaviour

	/// <summary>
	/// Needs m_pauseUi set in the inspector.
	/// </summary>
	private void OnClick()
	{
		m_pauseUi.Resume();
	}

	#endregion
}
