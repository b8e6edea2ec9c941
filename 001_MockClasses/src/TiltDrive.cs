/*
 * Drives the robot from the accelerometer while the drive type setting is tilt. Other components
 * add condition callbacks, and Update drives only when every condition returns true. It stops the
 * robot when any condition fails or the tilt is inside the dead zone. A drive type change updates
 * the tilt flag, stops the robot, and clears any pause when leaving tilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class TiltDrive : SingletonBehaviour<TiltDrive>
{
    private ISpheroDriver m_spheroDriver;

    private SettingsControl m_settingsControl;

    /// <summary>
    /// On device models in this list, the negated z axis is used in place of y.
    /// </summary>
    private readonly String[] kaDevicesToRotateOrientation = { "NVIDIA SHIELD" };

    private bool m_doTiltDrive = false;

    [SerializeField]
    private float DeadZone = 0.1f;

    private bool m_shouldRotateAccelerometer;

    /// <summary>
    /// Delegates compare by target and method, so passing the same instance's method group removes
    /// its entry; each Remove call drops one match.
    /// </summary>
    private readonly List<Func<bool>> m_tiltModeConditions = new List<Func<bool>>();

	public Vector2 LastDriveVector {
		get;
		private set;
	}

    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            m_spheroDriver = app.DriveControl;
            m_settingsControl = app.SettingsControl;

            m_doTiltDrive = GetIsTiltDrive();

            m_settingsControl.DriveControlTypeChanged += HandleTiltModeChanged;
        }

        m_shouldRotateAccelerometer = kaDevicesToRotateOrientation.Contains(SystemInfo.deviceModel);

        AddTiltModeCondition(DoTiltDrive);
    }

    public void AddTiltModeCondition(Func<bool> conditionFunc)
    {
        m_tiltModeConditions.Add(conditionFunc);
    }

    public void RemoveTiltModeCondition(Func<bool> conditionFunc)
    {
        m_tiltModeConditions.Remove(conditionFunc);
    }

    private bool DoTiltDrive()
    {
        return m_doTiltDrive;
    }

    private void HandleTiltModeChanged(object sender, DriveControlTypeChangedEventArgs e)
    {
        m_doTiltDrive = GetIsTiltDrive(e.DriveControlType);
        if (!m_doTiltDrive)
        {
            m_spheroDriver.PauseDriving(false);
        }
        m_spheroDriver.Stop();
    }

    private bool GetIsTiltDrive()
    {
        return GetIsTiltDrive(m_settingsControl.DriveControlType);
    }

    private static bool GetIsTiltDrive(DriveControlType e)
    {
        return e == DriveControlType.TILT;
    }

    private void Update()
    {
        // Outside tilt mode Update returns without stopping the robot.
        if (!m_doTiltDrive)
        {
            return;
        }

        if (!CanDrive())
        {
            m_spheroDriver.Stop();
            return;
        }

        Vector3 acceleration = Input.acceleration;
        float accelerationX = acceleration.x;
        float accelerationY = m_shouldRotateAccelerometer ? -acceleration.z : acceleration.y; 
        // Example: a tilt of (0.06, 0.07) has a magnitude of about 0.092, below the default 0.1,
        // so the robot stops and the vector is zeroed.
        if (GetIsBelowDeadZone(accelerationX,accelerationY))
        {
            m_spheroDriver.Stop();
			LastDriveVector = Vector2.zero;
            return;
        }

		LastDriveVector = new Vector2 (accelerationX, accelerationY);
		m_spheroDriver.Drive(LastDriveVector);
    }

    private bool CanDrive()
    {
        return m_tiltModeConditions.All(x => x());
    }

    private bool GetIsBelowDeadZone(float x, float y)
    {
        float xSq = x * x;
        float ySq = y * y;
        var mag = Mathf.Sqrt(xSq + ySq);

        return mag < DeadZone;
    }

    public override void OnDestroy()
    {
		base.OnDestroy ();
        if (m_settingsControl != null)
        {
            m_settingsControl.DriveControlTypeChanged -= HandleTiltModeChanged;
        }
    }
}
