using UnityEngine;

public class ChallengeDescriptionBehaviour : MonoBehaviour
{
	public string Text { set { if (m_label == null) m_label = GetComponentInChildren<UILabel>(); m_label.text = value; } }

	private UILabel m_label;
	
	private void Start () 
	{
		// Text set before Start runs fetches the label itself.
		m_label = GetComponentInChildren<UILabel>();
	}
}
