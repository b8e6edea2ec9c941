/*
 * Shows the drive controller's remaining boost on a UISlider. Start sets the slider from
 * BoostRemaining and subscribes to BoostNotificationEvent so later values come from the event
 * arguments; OnDestroy unsubscribes. Without a drive controller the slider is left unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class BoostProgressBar : MonoBehaviour 
{
	DriveControl m_driveControl;
	UISlider m_slider;

	void Awake()
	{
		m_slider = GetComponent<UISlider>();
	}

	// Use this for initialization
	void Start () 
	{
		SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert(app != null, "cannot find SpheroApp");
		if (app != null)
		{
	        m_driveControl = app.DriveControl;
	        GameUtils.EditorAssert(m_driveControl != null, "cannot find DriveControl");
		}


		if (m_driveControl != null)
		{
        	m_driveControl.BoostNotificationEvent += OnBoostUpdatedNotification;
			// Covers the time before the first notification arrives.
			m_slider.sliderValue = m_driveControl.BoostRemaining;
		}
	}

	void OnDestroy()
	{
		if (m_driveControl != null)
		{
			m_driveControl.BoostNotificationEvent -= OnBoostUpdatedNotification;
		}
	}

    void OnBoostUpdatedNotification(object sender, BoostNotificationEventArgs args)
    {
		m_slider.sliderValue = args.BoostRemaining;
    }
}
