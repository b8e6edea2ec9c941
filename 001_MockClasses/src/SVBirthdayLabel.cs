using UnityEngine;
using System;

/// <summary>
/// Shown at Start, then refreshed on every birthday update.
/// </summary>
[RequireComponent(typeof(StringReplaceLabel))]
public class SVBirthdayLabel : MonoBehaviour 
{
	private StringReplaceLabel m_label;
	private SpheroStatsManager m_statsManager;
	
	// Use this for initialization
	void Awake () 
	{
		m_label = GetComponent<StringReplaceLabel>();
	}
	
	// Use this for initialization
	void Start () 
	{
		m_statsManager = LazySingletonBehaviour<SpheroStatsManager>.Instance;
		if (m_statsManager == null)
		{
			return;
		}
		m_statsManager.OnBirthdayUpdated += HandleBirthdayUpdated;
		
		// By default we use 2011/4/21 as the birthday when we upgrade from previous verions
		// where sphero can have no birthday
		SetBirthday(m_statsManager.Birthday);
	}
	
	void OnDestroy()
	{
		// Null if Start returned early, in which case nothing was subscribed.
		if (m_statsManager == null)
		{
			return;
		}
		
		m_statsManager.OnBirthdayUpdated -= HandleBirthdayUpdated;
	}
	
	void HandleBirthdayUpdated (DateTime? newbirthday)
	{
		SetBirthday(newbirthday);
	}
	
	private void SetBirthday(DateTime? newbirthday)
	{
		if (m_label == null)
		{
			return;
		}
		
		// "d" gives the current culture's short date, e.g. 4/21/2011 under en-US.
		m_label.SetValue(((newbirthday.HasValue) ? newbirthday.Value : new DateTime(2011, 4, 21)).ToString("d"));
	}
}
