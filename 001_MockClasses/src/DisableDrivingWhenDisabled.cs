using UnityEngine;

/// <summary>
/// Allows driving to take place while this object is enabled
/// and prevents driving while the object is disabled.
/// </summary>
public class DisableDrivingWhenDisabled : MonoBehaviour
{
    private DriveControl m_driveControl = null;

    /// <summary>
    /// Before Start has cached the drive control this is a no-op, so Start applies the initial
    /// pause state itself.
    /// </summary>
    void OnEnable()
    {
        if (m_driveControl != null)
        {
            m_driveControl.PauseDriving(false);
        }
    }

    void OnDisable()
    {
        if (m_driveControl != null)
        {
            m_driveControl.PauseDriving(true);
        }
    }

    void Start()
    {
        SpheroApp spheroApp = SingletonBehaviour<SpheroApp>.Instance;

        if(spheroApp == null)
        {
            return;
        }

        m_driveControl = spheroApp.DriveControl;

        if (m_driveControl == null)
        {
            return;
        }

        // Covers the first OnEnable, which ran while the reference was still null.
        m_driveControl.PauseDriving(!enabled);
    }
}
