/*
 * Fills the sibling ChallengeParameterViewBehaviour with a mission's parameters: ShowChallenge
 * repositions and clears the view, then has the mission draw itself into it.
 */
using UnityEngine;

[RequireComponent(typeof(ChallengeParameterViewBehaviour))]
public class ShowSelectionScreenChallengeParameters : MonoBehaviour {

	ChallengeParameterViewBehaviour m_view = null;

	void Awake()
	{
		m_view = GetComponent<ChallengeParameterViewBehaviour>();

		if(m_view == null)
		{
			DebugLogManager.LogError("view is null!", DebugLogManager.Category.UI);
		}
	}

	public void ShowChallenge(Mission challenge)
	{
		if(m_view == null)
		{
			DebugLogManager.LogError("view is null!", DebugLogManager.Category.UI);

			// lets try to patch instead of crashing the app...
			m_view = GetComponent<ChallengeParameterViewBehaviour>();
		}
		
		// Clearing before the mission draws keeps entries from an earlier challenge out of the
		// view.
		m_view.Reposition();
		m_view.Clear();

		challenge.DrawToSelectParameterView(m_view);
	}
}
