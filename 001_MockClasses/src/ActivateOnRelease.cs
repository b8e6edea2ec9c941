/*
 * Activates the target object when a press is released, not when it starts.
 */
using UnityEngine;

public class ActivateOnRelease : MonoBehaviour
{
	[SerializeField]
	private GameObject m_target;
	
	private void OnPress(bool isDown)
	{
		if (!isDown)
		{	
			m_target.SetActive(true);
		}
	}
}
