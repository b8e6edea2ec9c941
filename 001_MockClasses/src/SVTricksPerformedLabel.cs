/*
 * Keeps the sibling StringReplaceLabel showing the stats manager's tricks performed count. Start
 * writes the current value and subscribes, each OnTricksPerformedUpdated event rewrites it, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class SVTricksPerformedLabel : MonoBehaviour 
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
		m_statsManager.OnTricksPerformedUpdated += HandleTricksPerformedUpdated;
		SetTricksPerformed(m_statsManager.TricksPerformed); // display it immediately
	}
	
	void OnDestroy()
	{
		// Null means Start found no manager, so there is no handler to remove.
		if (m_statsManager == null)
		{
			return;
		}
		
		m_statsManager.OnTricksPerformedUpdated -= HandleTricksPerformedUpdated;
	}
	
	void HandleTricksPerformedUpdated (int tricksPerformed)
	{
		SetTricksPerformed(tricksPerformed);
	}
	
	private void SetTricksPerformed(int tricksPerformed)
	{
		// Writes are skipped if Awake found no label.
		if (m_label == null)
		{
			return;
		}
		
		m_label.SetValue(tricksPerformed);
	}
}
