/*
 * Shows this object only while the calibration wheel is calibrating. Start applies the current
 * state at once, and the subscription stays while inactive so the event can reactivate it.
 */
using UnityEngine;

public class ShowWithCalibrationWheel : MonoBehaviour {
	
	[SerializeField]
	OneTouchCalibrate m_oneTouchCalibrate;

	void Start()
	{
		if (m_oneTouchCalibrate != null) {
			m_oneTouchCalibrate.OnCalibrationStateChanged += OnCalibrationStateChanged;
			OnCalibrationStateChanged(m_oneTouchCalibrate.Calibrating);
		}
	}

	void OnDestroy()
	{
		if (m_oneTouchCalibrate != null) {
			m_oneTouchCalibrate.OnCalibrationStateChanged -= OnCalibrationStateChanged;
		}
	}

	void OnCalibrationStateChanged (bool calibrating)
	{
		gameObject.SetActive(calibrating);
	}
}
