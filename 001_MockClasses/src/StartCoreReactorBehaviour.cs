/*
 * Ties the core reactor's run to this object's lifetime: Start gets the CoreReactorControl from
 * the SpheroApp singleton, logs and starts the reactor, and OnDestroy stops it. If the app or its
 * control is missing at Start, neither step does anything.
 */
using UnityEngine;

public class StartCoreReactorBehaviour : MonoBehaviour
{
	#region MonoBehaviour Methods

	#region Data Members

	CoreReactorControl m_coreReactorControl = null;

	#endregion

	void Start ()
	{
		// Grab the core reactor control
		SpheroApp spheroApp = SpheroApp.Instance;
		if (spheroApp != null)
		{
			m_coreReactorControl = spheroApp.CoreReactorControl; 
		}
		
		// Valid?
		if( m_coreReactorControl != null )
		{
			// Log it
			DebugLogManager.LogInfo("Starting the core reactor!", DebugLogManager.Category.TUTORIAL);

			// Start it
			m_coreReactorControl.StartReactor();
		}
	}
	
	void OnDestroy()
	{
		// Valid?
		if (m_coreReactorControl != null)
		{
			// Stop it
			m_coreReactorControl.StopReactor();
		}
	}

	#endregion
}
