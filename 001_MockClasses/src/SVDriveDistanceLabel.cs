/*
 * Keeps the sibling StringReplaceLabel showing the stats manager's drive distance. Start shows the
 * current value and subscribes, each OnDriveDistanceUpdated event rewrites it, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class SVDriveDistanceLabel : MonoBehaviour 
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
		m_statsManager.OnDriveDistanceUpdated += HandleDriveDistanceUpdated;
		SetDriveDistance(m_statsManager.DriveDistance); // display it immediately
	}
	
	void OnDestroy()
	{
		// Null means Start found no manager, so no handler was added.
		if (m_statsManager == null)
		{
			return;
		}
		
		m_statsManager.OnDriveDistanceUpdated -= HandleDriveDistanceUpdated;
	}
	
	void HandleDriveDistanceUpdated (float newdistance)
	{
		SetDriveDistance(newdistance);
	}
	
	private void SetDriveDistance(float newDistance)
	{
		if (m_label == null)
		{
			return;
		}
		
		// The cast truncates toward zero, so 12.8 shows as 12.
		int newdistanceAsInt = (int)newDistance;
		m_label.SetValue(newdistanceAsInt);
	}
}
