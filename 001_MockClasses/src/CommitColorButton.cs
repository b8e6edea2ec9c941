/*
 * Fetches the drive control from the app at Start and, on a click message, tells it to commit the
 * current color.
 */
using UnityEngine;

public class CommitColorButton : MonoBehaviour
{
    private DriveControl m_driveControl;

    // Use this for initialization
    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
        // A missing app leaves the drive control unset.
        if( app == null )
        {
            return;
        }
        m_driveControl = app.DriveControl;
        GameUtils.EditorAssert( m_driveControl != null, "Cannot find DriveControl" );
    }

    private void OnClick()
    {
        m_driveControl.CommitColor();
    }
}
