/*
 * Shows a mission's extra description on the sibling StringReplaceLabel, which is blank from Start
 * until SetChallenge supplies one.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class ChallengeStoryDescriptionLabel : MonoBehaviour {

	StringReplaceLabel m_label;

	void Awake()
	{
		m_label = GetComponent<StringReplaceLabel> ();
	}

	void Start () {
		m_label.SetValue (string.Empty);
	}

	public void SetChallenge(Mission challenge)
	{
		m_label.SetValue (challenge.ExtraDescription);
	}
}
