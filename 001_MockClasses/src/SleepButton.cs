/*
 * Caches the app in Start. On click, it puts the robot connection to sleep and logs a SleepPressed
 * analytics event. Without an app, the click does nothing.
 */
using UnityEngine;

public class SleepButton : MonoBehaviour 
{
	
	private SpheroApp m_spheroApp;
	
	// Use this for initialization
	void Start () 
	{
		m_spheroApp = SpheroApp.Instance;
		GameUtils.EditorAssert(m_spheroApp != null, "Cannot find SpheroApp");
		
		if(m_spheroApp == null)
		{
			return;
		}
		
		DebugLogManager.Log("SleepButton+Start Success");
	}
	
	private void OnClick()
	{
		if(m_spheroApp == null)
		{
			return;
		}
		
		m_spheroApp.ConnectionControl.Sleep();
        m_spheroApp.AnalyticsControl.Log( "SleepPressed" );
	}
}
