/*
 * Shows the selected drive mode on a UISprite. Joystick mode, or a missing SettingsControl, gives
 * the joystick sprite; tilt mode gives the pause sprite while driving is paused and the tilt
 * sprite otherwise. Awake caches SettingsControl and the driver from SpheroApp, Start sets the
 * first sprite and subscribes, and the two handlers keep the icon current as the control type
 * changes or driving pauses. OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class DriveTypePuckIcon : MonoBehaviour {
    private UISprite m_sprite;

    [SerializeField]
    private string m_tiltSpriteName;

    [SerializeField]
    private string m_joystickSpriteName;

    [SerializeField]
    private string m_pauseSpriteName;

    private SettingsControl m_settingsControl;
    private ISpheroDriver m_spheroDriver;

    // Use this for initialization
    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        GameUtils.EditorAssert(m_sprite != null, "Cannot find UISprite");

        SpheroApp spheroApp = SingletonBehaviour<SpheroApp>.Instance;

        if(spheroApp != null)
        {
            m_settingsControl = spheroApp.SettingsControl;
            m_spheroDriver = spheroApp.DriveControl;
        }
    }

    void Start() {
        RegisterEventHandlers();

        // A missing SettingsControl falls back to the joystick sprite; a control type other than
        // JOYSTICK or TILT leaves the sprite unchanged.
        if (m_settingsControl == null || m_settingsControl.DriveControlType == DriveControlType.JOYSTICK)
        {
            m_sprite.spriteName = m_joystickSpriteName;
        }
        else if (m_settingsControl.DriveControlType == DriveControlType.TILT)
        {
            if (m_spheroDriver.IsPaused == true)
            {
                m_sprite.spriteName = m_pauseSpriteName;
            }
            else
            {
                m_sprite.spriteName = m_tiltSpriteName;
            }
        }

        // Resizes the widget to the newly chosen sprite's own dimensions, as every sprite change
        // here does.
        m_sprite.MakePixelPerfect();
    }

    void OnDestroy() {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if(m_settingsControl != null)
        {
            m_settingsControl.DriveControlTypeChanged += HandleDriveControlTypeChanged;
        }

        if(m_spheroDriver != null)
        {
            m_spheroDriver.DrivePausedEvent += HandleDrivePausedEvent;
        }
    }

    private void HandleDrivePausedEvent(object sender, DrivePauseEventArgs e)
    {
        // Pause changes matter only in tilt mode; the joystick icon has no paused form.
        if( m_settingsControl.DriveControlType != DriveControlType.TILT )
        {
            return;
        }

        if (e.Paused == true)
        {
            m_sprite.spriteName = m_pauseSpriteName;
        }
        else
        {
            m_sprite.spriteName = m_tiltSpriteName;
        }

        m_sprite.MakePixelPerfect();
    }

    private void HandleDriveControlTypeChanged(object sender, DriveControlTypeChangedEventArgs e)
    {
        // Switching to tilt always shows the tilt sprite, even if driving is paused at that
        // moment; the pause sprite appears only on the next pause event.
        if (e.DriveControlType == DriveControlType.TILT)
        {
            m_sprite.spriteName = m_tiltSpriteName;
        }
        else
        {
            m_sprite.spriteName = m_joystickSpriteName;
        }

        m_sprite.MakePixelPerfect();
    }

    private void UnregisterEventHandlers()
    {
        if (m_settingsControl != null)
        {
            m_settingsControl.DriveControlTypeChanged -= HandleDriveControlTypeChanged;
        }

        if(m_spheroDriver != null)
        {
            m_spheroDriver.DrivePausedEvent -= HandleDrivePausedEvent;
        }
    }
}
