using UnityEngine;


public class BoostButton : MonoBehaviour 
{
	DriveControl m_driveControl;
	// Use this for initialization
	
	void Start()
	{
		SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");
		if (app == null)
			return;

        m_driveControl = app.DriveControl;
        GameUtils.EditorAssert(m_driveControl != null, "Cannot find DriveControl");
	}
	
	void OnPress(bool isDown) 
	{
		// $ HACK. If the player is trying to boost, abort the trick.
		// ideally, this would be integrated into drive control.
		if( isDown ) {
			TrickControl trickController = LazySingletonBehaviour<TrickControl>.Instance;
			trickController.AbortLastTrick();
		}
		if(isDown) {
			if (m_driveControl != null)
				m_driveControl.StartBoosting();
			}
		else {
			if( m_driveControl != null)
				m_driveControl.StopBoosting();
		}
	}	
	
	/// <summary>
	/// Stops boosting on destroy, since a press released after this object is gone would never send
	/// the matching release.
	/// </summary>
	void OnDestroy()
	{
		if (m_driveControl != null
		    && m_driveControl.IsBoosting())
		{
			m_driveControl.StopBoosting();
		}
	}

}
