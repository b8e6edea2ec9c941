/*
 * Shows one mission part's name, goal and progress in labels and keeps them current through the
 * part's ProgressUpdatedEvent. SetChallengePart moves the subscription from the old part to the
 * new one, so the display listens to at most one part, and every label change asks the sibling
 * UITable to reposition.
 */
using UnityEngine;

/// <summary>
/// Display for a challenge status table item. Gets info from a challenge part and
/// updates the display accordingly.
/// </summary>
[RequireComponent(typeof(UITable))]
public class GenericChallengePartDisplay
	: ChallengePartDisplayBase
{
	[SerializeField]
	private StringReplaceLabel m_nameLabel;
	[SerializeField]
	private StringReplaceLabel m_goalLabel;
	[SerializeField]
	private StringReplaceLabel m_progressLabel;

	private UITable m_table;
	private IMissionPart m_challengePart;

	#region MonoBehaviour

	private void Awake()
	{
		m_table = GetComponent<UITable>();
	}

	private void OnDestroy()
	{
		// Passing null unsubscribes from the current part, so it stops calling into a destroyed
		// display.
		SetChallengePart(null);
	}

	#endregion

	#region ChallengePartDisplayBase implementation

	public override void SetChallengePart(IMissionPart challengePart)
	{
		// Move EventHandlers
		UnregisterEventHandlers(m_challengePart);
		m_challengePart = challengePart;
		// A null part leaves the labels showing their previous values.
		SyncToChallengePart(challengePart);
		RegisterEventHandlers(challengePart);
	}

	#endregion

	private void RegisterEventHandlers(IMissionPart part)
	{
		if (part != null)
		{
			part.ProgressUpdatedEvent += OnProgressUpdated;
		}
	}

	private void UnregisterEventHandlers(IMissionPart part)
	{
		if (part != null)
		{
			part.ProgressUpdatedEvent -= OnProgressUpdated;
		}
	}

	private void SyncToChallengePart(IMissionPart part)
	{
		if (part == null)
		{
			return;
		}

		// The shown name is the part's ToString text.
		SetChallengeName(part.ToString());
		SetGoal(part.Goal);
		SetProgress(part.CurrentProgress);
	}

	private void SetProgress(int currentProgress)
	{
		m_progressLabel.SetValue(currentProgress);
		m_table.repositionNow = true;
	}

	private void SetGoal(int goal)
	{
		m_goalLabel.SetValue(goal);
		m_table.repositionNow = true;
	}

	private void SetChallengeName(string name)
	{
		m_nameLabel.SetValue(name);
		m_table.repositionNow = true;
	}

	#region EventHandlers

	private void OnProgressUpdated(object sender, ProgressUpdatedEventArgs e)
	{
		// The event carries both values, so goal changes during a mission are shown too.
		SetGoal(e.Goal);
		SetProgress(e.CurrentProgress);
	}

	#endregion
}
