/*
 * Downloads a robot's lifetime stats from a web service once at Start and exposes them as
 * properties, each with its own change event. The coroutine builds a URL from the connected
 * device's serial number and repeats the request every five seconds until it succeeds. It then
 * parses the JSON reply, converts units and writes through the private setters, which raise events
 * only on a real change. After all fields are applied, it raises OnWebDataUpdated and sets
 * RetrievedDataFromWeb. The editor-only setters feed the same private setters.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

public class SpheroStatsManager : LazySingletonBehaviour<SpheroStatsManager>
{
	public delegate void BirthdayUpdatedDelegate( DateTime? newBirthday );
	public event BirthdayUpdatedDelegate OnBirthdayUpdated;
	public delegate void DriveDistanceUpdatedDelegate( float newDistance );
	public event DriveDistanceUpdatedDelegate OnDriveDistanceUpdated;
	public delegate void DriveTimeUpdatedDelegate( float newDriveTime );
	public event DriveTimeUpdatedDelegate OnDriveTimeUpdated;
	public delegate void ColorChangesUpdatedDelegate( int colorChanges );
	public event ColorChangesUpdatedDelegate OnColorChangesUpdated;
	public delegate void TricksPerformedUpdatedDelegate( int tricksPerformed );
	public event TricksPerformedUpdatedDelegate OnTricksPerformedUpdated;
	public delegate void WebDataUpdatedDelegate( SpheroStatsManager updatedManager );
	public event WebDataUpdatedDelegate OnWebDataUpdated;

	private const string kUrl =
		"https://stats-service.example/api/v1/robots/{2}?url_auth=t&app_id={0}&app_secret={1}";
	private const string kAppId = "YOUR_APP_ID";
	private const string kAppSecret = "YOUR_APP_SECRET";
	private const float kCmToM = 0.01f;
	private const float kMsToS = 0.001f;
	private const float kRetryDelay = 5f;
	private const string kJsonSpheroBirthday = "born_at";
	private const string kJsonSpheroStats = "stats";
	private const string kJsonSpheroColorChanges = "colorChanges";
	private const string kJsonSpheroTricksPerformed = "macrosUsed";
	private const string kJsonSpheroDriveTime = "totalDriveTime";
	private const string kJsonSpheroTotalDistance = "totalDistance";

    private DateTime? m_birthday;
	private float m_driveDistance;
	private float m_driveTime;
	private int m_colorChanges;
	private int m_tricksPerformed;

	private void Start()
	{
		DownloadStats();
	}

	public DateTime? Birthday
	{
		get
		{
			return m_birthday;
		}
		private set
		{
			// Returns without notifying when both values are null or both hold the same date.
			// Going from null to a date, or from one date to a different date, stores the value
			// and fires OnBirthdayUpdated.
			if ( !value.HasValue == !m_birthday.HasValue
				&& ( !value.HasValue || value.Value == m_birthday.Value ) )
			{
				return;
			}
			m_birthday = value;
			if ( OnBirthdayUpdated != null )
			{
				OnBirthdayUpdated( m_birthday );
			}
		}
	}

	public float DriveDistance
	{
		get
		{
			return m_driveDistance;
		}
		private set
		{
			// Exact comparison, so the event fires only when the value actually differs, and
			// re-downloading identical stats stays silent.
			if ( value == m_driveDistance )
			{
				return;
			}
			m_driveDistance = value;
			if ( OnDriveDistanceUpdated != null )
			{
				OnDriveDistanceUpdated( m_driveDistance );
			}
		}
	}

	public float DriveTime
	{
		get
		{
			return m_driveTime;
		}
		private set
		{
			if( value == m_driveTime )
			{
				return;
			}
			m_driveTime = value;
			if( OnDriveTimeUpdated != null )
			{
				OnDriveTimeUpdated( m_driveTime );
			}
		}
	}

	public int ColorChanges
	{
		get
		{
			return m_colorChanges;
		}
		private set
		{
			if ( value == m_colorChanges )
			{
				return;
			}
			m_colorChanges = value;
			if ( OnColorChangesUpdated != null )
			{
				OnColorChangesUpdated( m_colorChanges );
			}
		}
	}

	public int TricksPerformed
	{
		get
		{
			return m_tricksPerformed;
		}
		private set
		{
			if ( value == m_tricksPerformed )
			{
				return;
			}
			m_tricksPerformed = value;
			if( OnTricksPerformedUpdated != null )
			{
				OnTricksPerformedUpdated( m_tricksPerformed );
			}
		}
	}

	public bool IsTodaySpherosBirthday()
	{
		// Compares month and day only, so it is true on every yearly anniversary of the stored date.
		return Birthday.HasValue && DateTime.Today.Month == Birthday.Value.Month && DateTime.Today.Day == Birthday.Value.Day;
	}

	/// <summary>
	/// Becomes true only after a download whose reply contains a stats object.
	/// </summary>
	public bool RetrievedDataFromWeb { get; private set; }

	private void DownloadStats()
	{
		StartCoroutine( DownloadCoroutine() );
	}

	private IEnumerator DownloadCoroutine()
	{
		// With no app or no connected device, the coroutine ends without raising any event, and
		// RetrievedDataFromWeb stays false.
		SpheroApp app = SpheroApp.Instance;
		if ( app == null )
		{
			yield break;
		}
		
		RennoVex.Sytavan sphero = app.Sphero;
		if( sphero == null )
		{
			yield break;
		}

		string error = null;
		string text = null;
		do 
		{
			// Colons are stripped from the serial number, so a value such as "AA:BB" becomes
			// "AABB" in the URL path. The address is rebuilt on each attempt.
			string address = sphero.SerialNumber.Replace( ":", string.Empty );
			string url = GenerateUrl( address, kAppId, kAppSecret );
			var www = new WWW( url );
			yield return www;

			error = www.error;
			text = www.text;
			if ( !string.IsNullOrEmpty( error ) )
			{
				DebugLogManager.LogWarning( "Failed to download stats: " + www.error, DebugLogManager.Category.Generic );
				// After a failed request it waits kRetryDelay (5 s) and loops again. The loop
				// exits only on a reply with no error.
				yield return new WaitForSeconds( kRetryDelay );
			}
		}
		while ( !string.IsNullOrEmpty( error ) );

		var json = JSON.ParseJSON( text );

		// Each field is read with "as string", so only values the parser returns as strings are
		// used. Missing or non-string values, and text that fails to parse, leave the current
		// property unchanged.
		string birthdayString = json[ kJsonSpheroBirthday ] as string;
		DateTime birthdayDate;
		if ( !string.IsNullOrEmpty( birthdayString ) && DateTime.TryParse( birthdayString, out birthdayDate ) )
		{
			Birthday = birthdayDate;
		}

		// Without a stats object the coroutine stops here. A birthday may already have been
		// applied, but OnWebDataUpdated never fires and RetrievedDataFromWeb stays false.
		var stats = json[ kJsonSpheroStats ] as Hashtable;
		if ( stats == null )
		{
			yield break;
		}

		string colorChangesString = stats[ kJsonSpheroColorChanges ] as string;
		int colorChanges;
		if ( !string.IsNullOrEmpty( colorChangesString ) && int.TryParse( colorChangesString, out colorChanges ) )
		{
			ColorChanges = colorChanges;
		}

		string tricksPerformedString = stats[ kJsonSpheroTricksPerformed ] as string;
		int tricksPerformed;
		if ( !string.IsNullOrEmpty( tricksPerformedString ) && int.TryParse( tricksPerformedString, out tricksPerformed ) )
		{
			TricksPerformed = tricksPerformed;
		}

		// For example, a totalDriveTime of "90000" becomes a DriveTime of 90.
		string totalDriveTimeString = stats[ kJsonSpheroDriveTime ] as string;
		float totalDriveTime;
		if ( !string.IsNullOrEmpty( totalDriveTimeString ) && float.TryParse( totalDriveTimeString, out totalDriveTime ) )
		{
			// DriveTime is in seconds. totalDriveTime is milliseconds.
			DriveTime = totalDriveTime * kMsToS;
		}

		// For example, a totalDistance of "150000" becomes a DriveDistance of 1500.
		string totalDistanceString = stats[ kJsonSpheroTotalDistance ] as string;
		float totalDistance;
		if ( !string.IsNullOrEmpty( totalDistanceString ) && float.TryParse( totalDistanceString, out totalDistance ) )
		{
			// DriveDistance is in meters. totalDistance is centimeters.
			DriveDistance = totalDistance * kCmToM;
		}

		// Raised after every field setter, so handlers see the new values. It fires before
		// RetrievedDataFromWeb is set, so a handler reading that flag still gets false.
		if ( OnWebDataUpdated != null )
		{
			OnWebDataUpdated( this );
		}
		RetrievedDataFromWeb = true;
	}

	/// <summary>
	/// kUrl takes the app id in slot 0, the app secret in slot 1 and the device address in slot 2.
	/// </summary>
	private static string GenerateUrl( string address, string appId, string appSecret )
	{
		string url = string.Format( kUrl, appId, appSecret, address );
		return url;
	}

	#region EDITOR ONLY - Method to set debug info
	/// <summary>
	/// These go through the private property setters, so editor changes raise the same change
	/// events. Because of the Conditional attribute, calls to them are compiled out unless
	/// UNITY_EDITOR is defined.
	/// </summary>
	[System.Diagnostics.ConditionalAttribute ("UNITY_EDITOR")]
	public void EDITORSetBirthday( DateTime birthday )
	{
		Birthday = birthday;
	}

	[System.Diagnostics.ConditionalAttribute ("UNITY_EDITOR")]
	public void EDITORSetDriveDistance( float driveDistance )
	{
		DriveDistance = driveDistance;
	}

	[System.Diagnostics.ConditionalAttribute ("UNITY_EDITOR")]
	public void EDITORSetDriveTime( float driveTime )
	{
		DriveTime = driveTime;
	}

	[System.Diagnostics.ConditionalAttribute ("UNITY_EDITOR")]
	public void EDITORSetColorChanges( int colorChanges )
	{
		ColorChanges = colorChanges;
	}

	[System.Diagnostics.ConditionalAttribute ("UNITY_EDITOR")]
	public void EDITORSetTricksPerformed( int tricksPerformed )
	{
		TricksPerformed = tricksPerformed;
	}
	#endregion
}
