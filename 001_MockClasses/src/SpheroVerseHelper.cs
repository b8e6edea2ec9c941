/*
 * Opens a store page on Android. Show picks one of two store search URLs based on the device model
 * string. ShowAppDetail starts a separate Android activity through JNI, passing an app name in the
 * intent, and logs an analytics event. An instance only logs the device model at Start.
 */
using System;
using UnityEngine;

public class SpheroWorldVisibilityChangedEventArgs : EventArgs
{
	public bool Visible { get; set; }
}

public class SpheroVerseHelper : MonoBehaviour
{
	public event EventHandler<SpheroWorldVisibilityChangedEventArgs> SpheroWorldVisibilityChanged;

	private const string kSpheroVerseURLAndroid = "market://search?q=pub:Sphero";
	private const string kSpheroVerseURLAmazon = "amzn://apps/android?s=Sphero";

	// Use this for initialization
	private void Start ()
	{
		Debug.Log ( "SpheroVerseHelper+Device: " + SystemInfo.deviceModel );
	}

	public static void Preload()
	{
	}

	private void Update()
	{
	}

	public static void ShowAppDetail( string appName )
	{       
	    // Each Java class and object sits in a using block, so its JNI reference is released when
	    // the block ends, even if a call throws.
	    using ( AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		using ( AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" ) )
		using ( AndroidJavaClass storeActivity = new AndroidJavaClass( "com.ixdeno.spheroverse.controller.SpheroVerseActivity" ) )
		using ( AndroidJavaObject intent = new AndroidJavaObject( "android.content.Intent", currentActivity, storeActivity ) )
		{
	        // The extras are set on the intent before startActivity, so they travel with it to the
	        // started activity.
	        intent.Call<AndroidJavaObject>( "putExtra", "com.ixdeno.spheroverse.showapp", true );
	        intent.Call<AndroidJavaObject>( "putExtra", "com.ixdeno.spheroverse.showappname", appName );
	        currentActivity.Call( "startActivity", intent );
	        SpheroApp.Instance.AnalyticsControl.Log( "SpheroVerseShownFromPush" );
		}
	}

	public static void Show()
	{
		// The model is matched by substring, so any model string containing this marker gets the
		// alternative store URL.
		if ( SystemInfo.deviceModel.Contains( "Amazon" ) )
		{
			Debug.Log ( "SpheroVerseHelper+Opening URL: " + kSpheroVerseURLAmazon );
			Application.OpenURL( kSpheroVerseURLAmazon );
		}
		else
		{
			Application.OpenURL( kSpheroVerseURLAndroid );
		}
	}
}
