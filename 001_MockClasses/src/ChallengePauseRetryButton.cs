using UnityEngine;

/// <summary>
/// Retry button for challenge pause. Uses a ChallengePauseUI for interplay
/// between other components.
/// </summary>
public class ChallengePauseRetryButton
	: MonoBehaviour
{
	[SerializeField]
	private ChallengePauseUI m_pauseUi;

	#region MonoBehaviour

	private void Start()
	{
		DebugLogManager.Log("ChallengePauseRetryButton+Start", DebugLogManager.LogLevel.Info, 1);

		// Reads the challenge in Start, so ShowForChallenge must already have assigned it; with a
		// null challenge this throws.
		if (m_pauseUi != null && 
		    !m_pauseUi.Challenge.CanRestart)
		{
			DebugLogManager.Log("Removing restart button.", DebugLogManager.LogLevel.Info, 1);

			// Disable button if we are not allowed to restart.
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	private void OnClick()
	{
		m_pauseUi.Retry();
	}

	#endregion
}
