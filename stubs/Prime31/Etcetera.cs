// Stand-in for Prime31's Etcetera plug-in for Android: native alerts, the inline web view and the e-mail composer.
// The inline web view keeps the page it shows (EtceteraAndroid.inlineWebViewUrl); the e-mail composer does nothing.
// An alert is recorded as the one on screen (EtceteraAndroid.currentAlert) and stays until the host (the player or a test)
// answers it through EtceteraAndroidManager, as the native side does when a person presses a button or dismisses it.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	// Title, message and button labels of the alert on screen; null when none.
	public static string[] currentAlert { get; internal set; }

	public static void showAlert(string title, string message, string positiveButton) { currentAlert = new[] { title, message, positiveButton }; }
	public static void showAlert(string title, string message, string positiveButton, string negativeButton) { currentAlert = new[] { title, message, positiveButton, negativeButton }; }
	// The page the inline web view shows; null when it is closed.
	public static string inlineWebViewUrl { get; private set; }

	public static void inlineWebViewShow(string url, int x, int y, int width, int height) { inlineWebViewUrl = url; }
	public static void inlineWebViewClose() { inlineWebViewUrl = null; }
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) { }
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;

	// Host side: a button of the alert on screen is pressed (by its label), or the alert is dismissed.
	public static void alertButtonClicked(string button)
	{
		EtceteraAndroid.currentAlert = null;
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
	}

	public static void alertCancelled()
	{
		EtceteraAndroid.currentAlert = null;
		if (alertCancelledEvent != null) alertCancelledEvent();
	}
}
