/*
 * Starts calibration with the current NGUI touch on press and stops it on release; a start during
 * calibration is ignored.
 */
using UnityEngine;

public class OneTouchCalibrateButton : MonoBehaviour {
	
	[SerializeField]
	OneTouchCalibrate m_calibrateTarget;

	public OneTouchCalibrate OneTouchCalibrate {
		get {
			return m_calibrateTarget;
		}
		set {
			m_calibrateTarget = value;
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed) {
			m_calibrateTarget.StartCalibration(UICamera.currentTouch);
		} else {
            m_calibrateTarget.StopCalibration();
		}
	}

}
