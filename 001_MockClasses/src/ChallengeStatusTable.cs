using UnityEngine;

[RequireComponent(typeof(UITable))]
public class ChallengeStatusTable
	: MonoBehaviour
{
	private UITable m_table;

	[SerializeField]
	private ChallengePartDisplayBase m_challengePartDisplay;

	#region MonoBehaviour

	private void Awake()
	{
		m_table = GetComponent<UITable>();
	}

	#endregion

	/// <summary>
	/// Remove all visible missions. Cannot undo.
	/// </summary>
	public void Clear()
	{
		// Destroy all the children in the table
		foreach (Transform child in m_table.transform)
		{
			Destroy(child.gameObject);
		}

		m_table.repositionNow = true;
	}

	/// <summary>
	/// Adds a mission to the table for display. Copy of challenge should be added.
	/// </summary>
	/// <param name="challengePart">New challenge part to add to table.</param>
	public void AddChallengePart(IMissionPart challengePart)
	{
		// Each part gets its own display cloned from the prefab under the table.
		var newChallengePart = GameUtils.Instantiate(m_table.transform, m_challengePartDisplay);
		newChallengePart.SetChallengePart(challengePart);

		m_table.repositionNow = true;

		// challengePart must not be null here, since ToString is called on it.
		DebugLogManager.LogInfo("Added " + challengePart.ToString(), DebugLogManager.Category.UI);
	}
}
