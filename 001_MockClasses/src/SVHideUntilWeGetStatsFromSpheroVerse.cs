/*
 * Keeps every child object hidden until the stats manager reports web data, then activates all of
 * them. In the editor the children show at once. If no manager exists, they stay in whatever state
 * they started in.
 */
using UnityEngine;

public class SVHideUntilWeGetStatsFromSpheroVerse : MonoBehaviour
{
	private SpheroStatsManager m_statsManager;

	private void Start()
	{
		if ( Application.isEditor )
		{
			SetRetreived( true );
			return;
		}

		m_statsManager = SpheroStatsManager.Instance;
		if ( m_statsManager == null )
		{
			return;
		}
		m_statsManager.OnWebDataUpdated += HandleWebDataUpdated;
		// Applies the current flag as well, so data downloaded before this subscribed still shows
		// the children.
		SetRetreived( m_statsManager.RetrievedDataFromWeb );
	}

	private void OnDestroy()
	{
		if ( m_statsManager == null )
		{
			return;
		}
		m_statsManager.OnWebDataUpdated -= HandleWebDataUpdated;
	}

	private void HandleWebDataUpdated( SpheroStatsManager updatedmanager )
	{
		SetRetreived( true );
	}
	
	private void SetRetreived( bool retreived )
	{
		foreach ( Transform child in transform )
		{
			child.gameObject.SetActive( retreived );
		}
	}
}
