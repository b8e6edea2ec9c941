/*
 * Fetches the drive control from the app at Start and, on a click message, tells it to revert the
 * color.
 */
using UnityEngine;

public class RevertColorButton : MonoBehaviour
{
    private DriveControl m_driveControl;

    // Use this for initialization
    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
        m_driveControl = app.DriveControl;
        GameUtils.EditorAssert( m_driveControl != null, "Cannot find DriveControl" );
    }

    private void OnClick()
    {
        m_driveControl.RevertColor();
    }
}
