using System;
using UnityEngine;

/// <summary>
/// Allows colleagues from the app promotions team to configure links for clicking in Unity.
/// The button click on the menu gets passed down to this component from MainMenuEntry
/// using the delegate method.
/// </summary>
[RequireComponent(typeof(MainMenuEntry))]
public class AppClickHandler : MonoBehaviour
{
	private MainMenuEntry m_mainMenu;

	[SerializeField]
	private string m_iOSAppId;

	[SerializeField]
	private string m_androidUrl;

	private void Awake()
	{
		m_mainMenu = GetComponent<MainMenuEntry>();
	}

	private void Start()
	{
		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked += HandlePromotionClicked;
		}
	}

	private void OnDestroy()
	{
		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked -= HandlePromotionClicked;
		}
	}

	private void HandlePromotionClicked()
	{
		// An empty iOS id sends iPhone users to the Android URL as well.
		var hasIOSAppId = String.IsNullOrEmpty(m_iOSAppId) == false;

		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				if (hasIOSAppId)
				{
					ShowIOSApp();
				}
				else
				{
					// This web-page fallback is also what iPhone users reach when no iOS id is
					// set.
					ShowAndroidApp(); 
				}
				break;
			case RuntimePlatform.Android:
				ShowAndroidApp();
				break;
			default:
				DebugLogManager.LogError("No app specified for " + Application.platform);
				break;
		}
	}

	private void ShowAndroidApp()
	{
		ShowWebPage.Show(m_androidUrl, 0.9f);
	}

	private void ShowIOSApp()
	{
	}
}
