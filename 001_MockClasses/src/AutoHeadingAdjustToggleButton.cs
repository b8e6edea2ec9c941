/*
 * Binds a UIToggleButton to the drive controller's auto heading adjust flag and logs each user
 * change to analytics. Start reads the drive controller from the app singleton, sets IsToggled
 * from the flag, then subscribes to OnStateChange; OnDestroy unsubscribes. Each toggle writes the
 * new state back and logs AutoHeadingOn or AutoHeadingOff.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggleButton))]
public class AutoHeadingAdjustToggleButton : MonoBehaviour
{
    private UIToggleButton m_toggleButton;
    private DriveControl m_driveControl;

    void Awake() 
    {
        m_toggleButton = GetComponent<UIToggleButton>();
        GameUtils.EditorAssert(m_toggleButton, "Cannot find UIToggleButton");
    }

	void Start () 
    {
 		SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert(app != null, "Cannot find SpheroApp");

		if (app != null)
		{
	        m_driveControl = app.DriveControl;
	        GameUtils.EditorAssert(m_driveControl != null, "Cannot find DriveControl");
		}

        // Skipped if either reference is missing; runs before the handler is registered, so the
        // handler never sees this first write.
        SyncToggleToDriveControl();

        RegisterEventHandlers();
	}

	void OnDestroy()
	{
		UnregisterEventHandlers();
	}
	
	void RegisterEventHandlers()
	{
		if (m_toggleButton != null)
		{
			m_toggleButton.OnStateChange += OnToggleStateChanged;
		}
	}
	
	void UnregisterEventHandlers()
	{
		if (m_toggleButton != null)
		{
			m_toggleButton.OnStateChange -= OnToggleStateChanged;
		}
	}
	
	void SyncToggleToDriveControl()
    {
        if (m_toggleButton != null && m_driveControl != null)
        {
	        m_toggleButton.IsToggled = m_driveControl.AutoHeadingAdjust;
        }
    }
    
	void OnToggleStateChanged(bool toggled)
	{
		m_driveControl.AutoHeadingAdjust = toggled;
		SpheroApp.Instance.AnalyticsControl.Log(toggled ? "AutoHeadingOn" : "AutoHeadingOff", false);
	}
}
