/*
 * Shows the stats manager's color change count in the sibling StringReplaceLabel. Start writes the
 * current value and subscribes, each update event rewrites it, and OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class SVColorChangesLabel : MonoBehaviour 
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
		m_statsManager.OnColorChangesUpdated += HandleColorChangesUpdated;
		
		SetColorChanges(m_statsManager.ColorChanges);
	}
	
	void OnDestroy()
	{
		// Null here means Start found no manager and never subscribed.
		if (m_statsManager == null)
		{
			return;
		}
		
		m_statsManager.OnColorChangesUpdated -= HandleColorChangesUpdated;
	}
	
	void HandleColorChangesUpdated (int colorchanges)
	{
		SetColorChanges(colorchanges);
	}
	
	private void SetColorChanges(int colorchanges)
	{
		// Skips writing if Awake found no label.
		if (m_label == null)
		{
			return;
		}
		
		m_label.SetValue(colorchanges);
	}
}
