/*
 * Turns a touch drag into an aiming heading. StartCalibration records the touch and its starting
 * angle, shows the children and starts aiming. Each Update measures the touch angle around this
 * object, sends the offset from the start angle to the drive control, and spins this object to
 * follow the finger. StopCalibration ends aiming, hides the children and raises the event with
 * false.
 */
using UnityEngine;

public class OneTouchCalibrate : MonoBehaviour {

	public delegate void OnCalibrationStateChangedListener(bool calibrating);
	public event OnCalibrationStateChangedListener OnCalibrationStateChanged;

	DriveControl m_driveControl;
	Camera m_camera;
	float m_heading;
	UICamera.MouseOrTouch m_trackedTouch;
	float m_startAngle;

	SettingsControl m_settings;

	/// <summary>
	/// Starts true so the first OnEnable runs StopCalibration, which hides the children and raises
	/// the event with false. Start has not run at that point, so no StopAiming call is made.
	/// </summary>
	bool m_calibrating = true;

	#region MonoBehaviour

	void Awake()
	{
		m_camera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		if (app == null) {
			return;
		}

		m_driveControl = app.DriveControl;
        m_settings = app.SettingsControl;
	}

	void OnEnable ()
	{
		if (m_camera == null) {
			m_camera = NGUITools.FindCameraForLayer (gameObject.layer);
		}
		
		if (Calibrating) {
			StopCalibration ();
		}
	}

    void Update()
    {
        if (m_calibrating)
        {
            UpdateCalibration();
        }
    }

	#endregion

	#region Public interface

	public bool Calibrating {
		get {
			return m_calibrating;
		}
	}

	public bool StartCalibration(UICamera.MouseOrTouch touch)
	{
		if (m_calibrating) {
			return false;
		}
		ClearRotation ();
		m_calibrating = true;
		SetChildrenEnabled (true);
		m_trackedTouch = touch;

		m_startAngle = AngleFromTouch(touch.pos);

		if (m_driveControl != null) {
			m_driveControl.StartAiming();
		}
		if (OnCalibrationStateChanged != null) {
			OnCalibrationStateChanged (true);
		}
		return true;
	}

	public void StopCalibration()
	{
		if (m_calibrating) {
            if (m_driveControl != null) {
                m_driveControl.StopAiming();
            }
			m_calibrating = false;
			SetChildrenEnabled (false);
			m_trackedTouch = null;
			if (OnCalibrationStateChanged != null) {
				OnCalibrationStateChanged (false);
			}
		}
	}

	#endregion

	#region Calibration control
	
	void UpdateCalibration()
	{
		if (m_trackedTouch == null) {
			return;
		}

		// The rotation is cleared before measuring so the angle is taken in an unrotated frame,
		// not one turned by the previous frame.
		ClearRotation();
		float worldAngle = AngleFromTouch(m_trackedTouch.pos);
		// Wrapped into [0, 2π): a start of 0.5 rad and a current angle of -0.5 rad give -1.0,
		// which becomes about 5.28.
		float angle = worldAngle - m_startAngle;
		angle %= 2 * Mathf.PI;
		if (angle < 0) {
			angle += 2 * Mathf.PI;
		}

		// A mirrored transform reverses the angle's direction, so the angle is flipped to 2π minus
		// itself.
		if(transform.lossyScale.x < 0)
        {
            angle = 2 * Mathf.PI - angle;
        }

		// Aim is sent only on change, and m_heading keeps its value between calibrations.
		if (m_heading != angle) {
			m_heading = angle;
			if (m_driveControl != null) {
				m_driveControl.Aim(m_heading);
			}
		}
		transform.localRotation = Quaternion.Euler (0f, 0f, worldAngle * Mathf.Rad2Deg);
	}

	void ClearRotation()
	{
		transform.localRotation = Quaternion.identity;
	}

	float AngleFromTouch(Vector3 screenTouch)
	{
		Vector3 worldTouch = m_camera.ScreenToWorldPoint (screenTouch);
		Vector3 localTouch = transform.worldToLocalMatrix.MultiplyPoint (worldTouch);
		return Mathf.Atan2 (localTouch.y, localTouch.x);
	}

	float CapAngle (float angleDegrees)
	{
		float angle = angleDegrees % 360;
		if (angle < 0) {
			angle += 360;
		}
		return angle;
	}

	void SetChildrenEnabled(bool enabled)
	{
		foreach (Transform child in transform) {
			child.gameObject.SetActive(enabled);
		}
	}

	#endregion
}
