/*
 * When clicked, opens the referenced web page's URL in an external browser.
 */
using UnityEngine;

public class ShowWebPageInBrowserOnClick : MonoBehaviour
{
	[SerializeField]
	private ShowWebPage m_showWebPage;

	void OnClick()
	{
		m_showWebPage.OpenInExternalBrowser();
	}
}
