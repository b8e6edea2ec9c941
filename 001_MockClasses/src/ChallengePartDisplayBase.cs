using UnityEngine;

/// <summary>
/// Base class for challenge part display.
/// </summary>
public abstract class ChallengePartDisplayBase
	: MonoBehaviour
{
	#region Abstract

	/// <summary>
	/// Set to a challenge part for display.
	/// </summary>
	/// <param name="challengePart">Challenge part to display.</param>
	public abstract void SetChallengePart(IMissionPart challengePart);

	#endregion
}
