/*
 * Turns touches on a box-collider area into drive commands and moves an on-screen puck to match.
 * In joystick mode the first touch to press is tracked. Each press or drag by that touch projects
 * it onto the area's plane, moves the puck there and sends DriveControl a vector scaled so the
 * collider's edges are ±1; releasing it stops driving and springs the puck back. In tilt mode,
 * Update instead springs the puck toward TiltDrive's last vector. Pause and mode-change events
 * reset the puck, and OverridePosition lets other code place the puck while touches are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class JoystickTouch : MonoBehaviour
{
    [SerializeField]
    private Transform m_puckObject = null;
    /// <summary>
    /// Rest point the puck springs back to; it is recorded only when the control starts in tilt
    /// mode.
    /// </summary>
    private Vector3 m_puckResting;

    [SerializeField] private float m_deadZone;

    private bool m_pressed;
    private int m_trackedTouch;
    private BoxCollider m_collider;
    private Transform m_transform;
    private SpringPosition m_springPosition;
    private DriveControl m_driveControl;
    private SettingsControl m_settingsControl;

    /// <summary>
    /// While true, presses are not tracked and the puck follows the position given to
    /// OverridePosition.
    /// </summary>
    private bool m_isOverridden;

    [SerializeField]
    private float m_speedScale = 1.0f;
    public float SpeedScale
    {
        get { return m_speedScale; }
        set { m_speedScale = value; }
    }

    void Awake()
    {
        m_collider = GetComponent<Collider>() as BoxCollider;
        m_transform = transform;
    }

    void Start()
    {
        SpheroApp spheroApp = SingletonBehaviour<SpheroApp>.Instance;

        if (spheroApp != null)
        {
            m_driveControl = spheroApp.DriveControl;
            m_driveControl.Deadzone = m_deadZone;
            m_settingsControl = spheroApp.SettingsControl;
        }

        // In tilt mode, driving starts paused and the puck's current world position becomes its
        // resting point.
        if (IsTilt() == true)
        {
            m_driveControl.PauseDriving(true);
            m_driveControl.Deadzone = m_deadZone;
            m_settingsControl = spheroApp.SettingsControl;

            m_puckResting = m_puckObject.position;
        }

        if(m_driveControl != null)
        {
            m_driveControl.DrivePausedEvent += HandleDrivePausedEvent;
        }

        if(m_settingsControl != null)
        {
            m_settingsControl.DriveControlTypeChanged += HandleDriveControlTypeChanged;
        }
    }

    void OnDisable()
    {
        if (m_driveControl != null)
        {
            m_driveControl.Stop();
        }
        ResetPuck();
    }

    void OnDestroy()
    {
        if(m_driveControl != null)
        {
            m_driveControl.Stop();
            m_driveControl.DrivePausedEvent -= HandleDrivePausedEvent;
        }

        // Disables the spring so it stops moving the puck, then centres the puck in x and y while
        // keeping its depth.
        if(m_springPosition != null)
        {
            m_springPosition.enabled = false;
        }

        if(m_puckObject != null)
        {
            m_puckObject.localPosition = new Vector3(0, 0, m_puckObject.localPosition.z);
        }

        if(m_settingsControl != null)
        {
            m_settingsControl.DriveControlTypeChanged -= HandleDriveControlTypeChanged;
        }
    }

    void OnPress(bool pressed)
    {
        // A new press starts tracking only if no touch is already tracked, and only the tracked
        // touch may move the puck; a release, or any press while overridden, falls through to the
        // release check.
        if (pressed == true && !m_isOverridden)
        {
            if (ShouldStartTrackingTouch())
            {
                StartTrackingCurrentTouch();
            }

            if (CanHandleTouch())
            {
                HandleTouch();
                if (m_springPosition != null)
                {
                    m_springPosition.enabled = false;
                }
            }
        }
        else if (CanRelinquishTouch())
        {
            RelinquishTouch();
            // Releasing the tracked touch clears the tracking, springs the puck home and stops the
            // drive.
            ResetPuck();

            if (m_driveControl)
            {
                m_driveControl.Stop();
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (CanHandleTouch() == true)
        {
            HandleTouch();
        }
    }

    void Update()
    {
        // The puck follows tilt only while driving is unpaused in tilt mode.
        if (m_driveControl == null || IsTilt() == false || m_driveControl.IsPaused == true)
        {
            return;
        }

        TiltDrive tiltDrive = SingletonBehaviour<TiltDrive>.Instance;
        Vector2 driveVector = (tiltDrive == null) ? Vector2.zero : tiltDrive.LastDriveVector;

        // Maps the drive vector onto the collider's half size: with a 200 by 100 collider, (0.5,
        // -1) gives (50, -50).
        Vector3 newPuckPosition = new Vector3(driveVector.x * m_collider.size.x / 2f, driveVector.y * m_collider.size.y / 2f);
        m_springPosition = SpringPosition.Begin(m_puckObject.gameObject, newPuckPosition, 10.0f);
    }

    private void HandleDrivePausedEvent(object sender, DrivePauseEventArgs e)
    {
        if(e.Paused == true)
        {
            ResetPuck();
        }
    }

    private void HandleDriveControlTypeChanged(object sender, DriveControlTypeChangedEventArgs e)
    {
        if(e.DriveControlType != DriveControlType.TILT)
        {
            ResetPuck();
        }
    }

    public void OverridePosition(bool isOverridden, Vector2 puckPosition)
    {
        // Acts only when the override state changes: entering override drops the tracked touch,
        // and leaving it snaps the puck to the centre.
        if (m_isOverridden != isOverridden)
        {
            m_isOverridden = isOverridden;

            if (m_isOverridden)
            {
                if (CanRelinquishTouch())
                {
                    RelinquishTouch();
                }
            }
            else
            {
                SetPuckPosition(Vector2.zero);
            }
        }

        if (m_isOverridden)
        {
            SetPuckPosition(puckPosition);
        }
    }

    private void SetPuckPosition(Vector2 puckPosition)
    {
        // Scales by half the collider size, so (1, 0) with a 200-wide collider puts the puck at x
        // = 100.
        m_puckObject.transform.localPosition = new Vector3(m_collider.size.x * 0.5f * puckPosition.x, m_collider.size.y * 0.5f * puckPosition.y);
    }

    private bool ShouldStartTrackingTouch()
    {
        return !m_pressed && IsJoystick();
    }

    private void StartTrackingCurrentTouch()
    {
        m_trackedTouch = UICamera.currentTouchID;
        m_pressed = true;
    }

    private bool CanRelinquishTouch()
    {
        return m_pressed && m_trackedTouch == UICamera.currentTouchID && IsJoystick();
    }

    private void RelinquishTouch()
    {
        m_pressed = false;
    }

    private bool CanHandleTouch()
    {
        return m_pressed && m_trackedTouch == UICamera.currentTouchID && enabled && IsJoystick();
    }

    private bool IsJoystick()
    {
        // With no SettingsControl, the control counts as a joystick and not as tilt.
        return m_settingsControl == null || m_settingsControl.DriveControlType == DriveControlType.JOYSTICK;
    }

    public bool IsTilt()
    {
        return m_settingsControl != null && m_settingsControl.DriveControlType == DriveControlType.TILT;
    }

    private void HandleTouch()
    {
        Vector3 normal = m_transform.forward;
        UICamera.MouseOrTouch currentTouch = UICamera.currentTouch;
        // The plane passes through this object and faces its forward axis; a touch ray that misses
        // it is ignored.
        Plane touchPlane = new Plane(normal, m_transform.position);
        Ray ray = UICamera.currentCamera.ScreenPointToRay(currentTouch.pos);
        float raycastDistanceParameter = 0.0f;
        var didRaycast = touchPlane.Raycast(ray, out raycastDistanceParameter);

        if (didRaycast)
        {
            Vector3 point = ray.GetPoint(raycastDistanceParameter);
            PositionPuck(point, normal);
            CalculateRoll(point);
        }
    }

    void PositionPuck(Vector3 point, Vector3 normal)
    {
        // Keeps the puck's existing offset along the normal, so it moves only within the plane.
        float distance = Vector3.Dot(m_puckObject.position - m_transform.position, normal);
        m_puckObject.position = point + distance * normal;
    }

    void CalculateRoll(Vector3 point)
    {
        Bounds puckBounds = NGUIMath.CalculateRelativeWidgetBounds(m_transform, m_puckObject);
        Vector3 localPoint = m_transform.InverseTransformPoint(point);
        Vector2 size = m_collider.size;

        Vector2 halfSize = size * 0.5f;
        // Divides by half the collider size so the edges map to ±1: with a 200 by 100 collider,
        // local (50, -50) gives (0.5, -1). Touches dragged past the edge are not clamped here.
        Vector2 puckVector = new Vector2(localPoint.x / halfSize.x, localPoint.y / halfSize.y);

        if (m_driveControl != null)
        {
            m_driveControl.Drive(puckVector);
        }
    }

    private void ResetPuck()
    {
        // Clears the tracked touch before springing the puck back to its resting point.
        m_trackedTouch = 0;
        m_pressed = false;
        m_springPosition = SpringPosition.Begin(m_puckObject.gameObject, m_puckResting, 10.0f);
    }

    public void CancelTouch()
    {
        ResetPuck();
        if(m_driveControl != null)
        {
            m_driveControl.Drive(Vector2.zero);
        }
    }
}
