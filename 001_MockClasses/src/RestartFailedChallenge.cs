/*
 * On click, reopens the preparation screen for the mission last recorded as failed by
 * ChallengeFailedListener, passing MissionControl.StartChallenge as the callback.
 */
using UnityEngine;

/// <summary>
/// Attach to restart button to restart the failed challenge.
/// </summary>
public class RestartFailedChallenge
	: MonoBehaviour
{
	[SerializeField]
	private ChallengePreparationUI m_challengePreparationUI;

	private MissionControl m_challengeControl;

	#region MonoBehaviour

	private void Start()
	{
		m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
	}

	private void OnClick()
	{
		var challengeFailedListener = SingletonBehaviour<ChallengeFailedListener>.Instance;
		var failedChallenge = challengeFailedListener.Challenge;
		// Does nothing until a failure has been recorded, or if either reference is missing.
		if (m_challengeControl != null && failedChallenge != null && m_challengePreparationUI != null)
		{
			m_challengePreparationUI.ShowForChallenge(failedChallenge, m_challengeControl.StartChallenge);
		}
	}

	#endregion
}
