using UnityEngine;

public class ChallengeDescriptionBehaviour : MonoBehaviour
{
	public string Text { set { m_label.text = value; } }

	private UILabel m_label;
	
	private void Start () 
	{
		// Text set before Start runs would hit a null label.
		m_label = GetComponentInChildren<UILabel>();
	}
}
