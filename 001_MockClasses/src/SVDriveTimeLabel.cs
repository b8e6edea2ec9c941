/*
 * Keeps the sibling StringReplaceLabel showing the stats manager's drive time, set once at Start
 * and again on each OnDriveTimeUpdated event; OnDestroy removes the handler.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class SVDriveTimeLabel : MonoBehaviour 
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
		m_statsManager.OnDriveTimeUpdated += HandleDriveTimeUpdated;
		SetDriveTime(m_statsManager.DriveTime); // display it immediately
	}
	
	void OnDestroy()
	{
		// Null means Start found no manager and subscribed nothing.
		if (m_statsManager == null)
		{
			return;
		}
		
		m_statsManager.OnDriveTimeUpdated -= HandleDriveTimeUpdated;
	}
	
	void HandleDriveTimeUpdated (float newDriveTime)
	{
		SetDriveTime(newDriveTime);
	}
	
	private void SetDriveTime(float newDriveTime)
	{
		if (m_label == null)
		{
			return;
		}
		
		// Fractional time is dropped, so 59.9 shows as 59.
		int newDriveTimeInt = (int)newDriveTime;
		m_label.SetValue(newDriveTimeInt);
	}
}
