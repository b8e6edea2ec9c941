/*
 * Blocks tilt driving while the driver is aiming: Start registers a condition with the assigned
 * tilt drive, and the same condition is removed on destroy.
 */
using UnityEngine;

public class DisableTiltDriveWhilstAiming : MonoBehaviour {

	[SerializeField]
	TiltDrive m_tiltDrive;

    ISpheroDriver m_spheroDriver;

    void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            m_spheroDriver = app.DriveControl;
        }

        if (m_tiltDrive != null)
        {
            m_tiltDrive.AddTiltModeCondition(IsNotAiming);
        }
    }

    void OnDestroy()
    {
        if (m_tiltDrive != null)
        {
            m_tiltDrive.RemoveTiltModeCondition(IsNotAiming);
        }
    }

    bool IsNotAiming()
    {
        // With no app driver the condition passes, so tilting is not blocked.
        return m_spheroDriver == null || !m_spheroDriver.IsAiming;
    }
}
