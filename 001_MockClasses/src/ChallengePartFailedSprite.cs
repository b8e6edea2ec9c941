/*
 * On start, draws the failure-reason icon recorded by ChallengeFailedListener onto the sibling
 * ChallengeIconSprite, if a failed mission exists.
 */
using UnityEngine;

[RequireComponent(typeof(ChallengeIconSprite))]
public class ChallengePartFailedSprite
	: MonoBehaviour
{
	#region MonoBehaviour

	private void Start()
	{
		ChallengeFailedListener failedListener = SingletonBehaviour<ChallengeFailedListener>.Instance;
		var challengeIconSprite = GetComponent<ChallengeIconSprite>();

		// Stays null until the listener records a failure; the sprite is then left unchanged.
		var failedChallenge = failedListener.Challenge;
		if (failedChallenge != null)
		{
			DebugLogManager.LogInfo("Setting failure sprite to: " + failedListener.FailureReasonIcon, DebugLogManager.Category.UI);
			
			// Set icon to the Displayed value of the failure.
			challengeIconSprite.DrawIcon(failedListener.FailureReasonIcon);
		}
	}

	#endregion
}
