/*
 * Opens a localized user guide in the inline web page view when clicked, and logs the press to
 * analytics.
 */
using UnityEngine;

public class UserGuideHelper : MonoBehaviour
{
	/// <summary>
	/// Builds the guide address from a base page name plus an optional language suffix and then an
	/// optional platform suffix. Only Android gets the platform suffix. Eight system languages get
	/// their own suffix, and any other language falls back to the unsuffixed page. Example: German
	/// on Android yields the base name followed by "_DE" and then "_ANDROID".
	/// </summary>
	private string GetGuideURL()
	{
		var platformExtension = string.Empty;

		if (Application.platform == RuntimePlatform.Android)
			platformExtension = "_ANDROID";
	
		var guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide" + platformExtension + ".html";
	
		if (Application.systemLanguage == SystemLanguage.Japanese)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_JP" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.German)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_DE" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.French)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_FR" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.Spanish)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_ES" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.Italian)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_IT" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.Korean)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_KO" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.Russian)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_RU" + platformExtension + ".html";
		else if (Application.systemLanguage == SystemLanguage.Chinese)
			guideURL = "https://docs.robotmaker.example/UserGuide/ProductUserGuide_ZH" + platformExtension + ".html";

		return guideURL;
	}

	void OnClick()
	{
		// Uses ShowWebPage's default height, so the view covers 0.9 of the screen height and is
		// anchored to the bottom.
		ShowWebPage.Show(GetGuideURL());

		SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.Log("UserGuidePressed", false);
	}

}
