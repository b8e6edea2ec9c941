/*
 * Each click starts a coroutine that fades m_panel's alpha linearly from 1 toward 0 over
 * m_flashTime seconds.
 */
using UnityEngine;

using System.Collections;

/// <summary>
/// Experimental class used to fade panels out.
/// </summary>	
public class FlashPanelOnClick : MonoBehaviour 
{
	[SerializeField]
	private UIPanel m_panel;

	[SerializeField]
	private float m_flashTime;

	void OnClick()
	{
		StartCoroutine(FlashPanel());
	}

	IEnumerator FlashPanel()
	{
		
		float t = 0f;
		// With an m_flashTime of 0 the loop is skipped and alpha goes straight to 0.
		while (t < m_flashTime) 
		{
			m_panel.alpha = 1f - (t / m_flashTime);
			t += Time.deltaTime;
			yield return null;
		}
		m_panel.alpha = 0f;
	}
}
