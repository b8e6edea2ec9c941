/*
 * When the UI sends its click message, closes the referenced web page.
 */
using UnityEngine;

public class CloseWebPageOnClick : MonoBehaviour
{
	[SerializeField]
	private ShowWebPage m_webPage;

	void OnClick()
	{
		m_webPage.Close();
	}
}
