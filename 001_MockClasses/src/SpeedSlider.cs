/*
 * Keeps an NGUI slider and the drive speed scale in step both ways. Slider moves set the speed,
 * and speed changes from elsewhere move the slider, each side writing only when its value differs.
 * A speed reading goes to analytics three seconds after a move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UISlider))]
public class SpeedSlider : MonoBehaviour
{
    /// <summary>
    /// When true the slider is inverted: 0 means full speed and 1 means the lowest speed.
    /// </summary>
    [SerializeField]
    bool m_shouldSwapMagnitude = true;

	DriveControl m_driveControl;

	UISlider m_slider;

	bool m_interactionRecorded = false;

	void Awake()
	{
		m_slider = GetComponent<UISlider> ();
		GameUtils.EditorAssert (m_slider != null, "Cannot find UISlider");
	}

	void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		GameUtils.EditorAssert (app != null, "Cannot find SpheroApp");
		if (app == null) {
            return;
        }

        m_driveControl = app.DriveControl;
		GameUtils.EditorAssert (m_driveControl != null, "Cannot find DriveControl");
		m_driveControl.SpeedScaleChanged += OnSpeedScaleChanged;

		SetSlider (m_driveControl.SpeedScale);
		EventDelegate.Add(m_slider.onChange, OnSliderChanged);
	}

	void OnDestroy()
	{
		if (m_driveControl != null) {
			m_driveControl.SpeedScaleChanged -= OnSpeedScaleChanged;
		}
		if (m_slider != null) {
			EventDelegate.Remove(m_slider.onChange, OnSliderChanged);
		}
	}

	void SetSlider(float value)
	{
        if (m_shouldSwapMagnitude)
        {
            value = 1 - value;
        }
        if (value != m_slider.sliderValue)
		{
			m_slider.sliderValue = value;
		}
	}

	void SetDriveControl(float value)
	{
        if (m_shouldSwapMagnitude)
        {
            value = 1 - value;
        }

        const float ClampDriveControl = 0.1f;

        // The slider never sets a speed below 0.1: with the swap on, a slider value of 0.95 gives
        // 0.05, which is raised to 0.1.
        if(value<ClampDriveControl)
        {
            value = ClampDriveControl;
        }

        if (value != m_driveControl.SpeedScale)
		{
			m_driveControl.SpeedScale = value;
		}
	}

	void OnSliderChanged()
	{
		SetDriveControl (m_slider.value);

		// The flag allows only one pending analytics coroutine, so a drag logs once per
		// three-second window.
		if (!m_interactionRecorded) {
			m_interactionRecorded = true;
			StartCoroutine(ResetInteraction());
		}
	}

	IEnumerator ResetInteraction()
	{
		yield return new WaitForSeconds(3.0f);

		// Rounded down to a multiple of ten: a speed of 0.57 gives 5.7, then 5, then "50".
		float percent = m_driveControl.SpeedScale * 10.0f;
		int iPercent = (int)(percent);
		iPercent = iPercent * 10;

		Dictionary<string, string> dict = new Dictionary<string, string> ();
		dict.Add ("Speed", iPercent.ToString ());

		SpheroApp.Instance.AnalyticsControl.Log ("SpeedSliderChanged", dict, false);
		m_interactionRecorded = false;
	}

	void OnSpeedScaleChanged (object sender, SpeedScaleEventArgs args)
	{
		SetSlider (args.SpeedScale);
	}
	
}
