/*
 * Launches an installed Android app through the current Unity activity, using its package id, and
 * opens the Play Store link instead when any launch step throws. The public method and the UI
 * click both take this same path, and each branch logs its own configured analytics event.
 */
using System;
using UnityEngine;

/// <summary>
/// Looks to see if app is installed, running it if found, and if it isn't found, goes to the store.
/// </summary>
public class OpenExternalAppBehaviour : MonoBehaviour
{

	[SerializeField]
	private string _pList;

	[SerializeField]
	private string _playStoreUrl;
	[SerializeField]
	private string _iosStoreUrl;
	[SerializeField]
	private string _bundleId;

	[SerializeField]
	private string _appLaunchedFlurryEvent;
	[SerializeField]
	private string _storeLaunchedFlurryEvent;

	bool _didLeaveApp;

	public void DetectAndLaunchApp()
	{
		OpenApp();
	}

	private void OpenApp()
	{
		var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var act = actClass.GetStatic<AndroidJavaObject>("currentActivity");
		var packageManagerWrapper = act.Call<AndroidJavaObject>("getPackageManager");
		// Declared outside the try so the cleanup below can dispose it after either branch; it
		// stays null if the package lookup throws.
		AndroidJavaObject launchIntent = null;
		try
		{					
			launchIntent = packageManagerWrapper.Call<AndroidJavaObject>("getLaunchIntentForPackage", _bundleId);
			act.Call("startActivity", launchIntent);
			SpheroApp.Instance.AnalyticsControl.Log(_appLaunchedFlurryEvent, false);
		}
		catch(Exception ex)
		{
			Debug.LogFormat("Exception caught: {0} - Opening the Play Store instead.", ex.Message);
			Application.OpenURL(_playStoreUrl);
			SpheroApp.Instance.AnalyticsControl.Log(_storeLaunchedFlurryEvent, false);
		}

		// Releases the Java references held by these wrappers, whichever branch ran.
		actClass.Dispose();
		act.Dispose();
		packageManagerWrapper.Dispose();
		if (launchIntent != null)
		{
			launchIntent.Dispose();
		}
	}

	void OnClick()
	{
		OpenApp();
	}

	private void OnApplicationPause(bool paused)
	{
		_didLeaveApp = true;
	}
}
