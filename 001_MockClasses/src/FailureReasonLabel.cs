/*
 * Fills the sibling UILabel once at start with the last failure reason from
 * ChallengeFailedListener, localized and upper-cased.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class FailureReasonLabel
	: MonoBehaviour

{
	public FailureReasonLabel()
	{
	}

	#region MonoBehaviour

	private void Start()
	{
		var displayLabel = GetComponent<UILabel>();

		var failureListener = SingletonBehaviour<ChallengeFailedListener>.Instance;
		// Without the listener or the label, the text is left as it was.
		if (failureListener != null && displayLabel != null)
		{
			var failedReason = failureListener.FailureReason;

			// Localize
			failedReason = Localizer.DefaultLocalizer.Localize(failedReason).ToUpper();
			
			displayLabel.text = failedReason;
		}
	}

	#endregion
}
