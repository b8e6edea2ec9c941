/*
 * Mirrors the drive input while the mission runs. On start and resume it registers Invert as a
 * velocity modification on the app's drive control, and on pause and stop it removes it, keeping
 * the control it registered with so removal reaches that same one.
 */
using UnityEngine;

/// <summary>
/// A modifier that mirrors the player's drive input, left-right and/or up-down, while the mission
/// runs (not while paused).
/// </summary>
public class InvertControlsMissionPart : MissionPart
{
    private readonly bool m_invertHorizontally;
    private readonly bool m_invertVertically;
    private DriveControl m_driveControl;

    public InvertControlsMissionPart(bool invertHorizontally, bool invertVertically)
    {
        m_invertHorizontally = invertHorizontally;
        m_invertVertically = invertVertically;
        DisplayNameKey = "MISSION_DISPLAY_NAME_INVERTED";
        Icon = MissionIconId.DriveInverted;
    }

    protected override void OnStart()
    {
        AddInversion();
    }

    protected override void OnStop()
    {
        RemoveInversion();
    }

    protected override void OnPause()
    {
        RemoveInversion();
    }

    protected override void OnResume()
    {
        AddInversion();
    }

    public override void Update(float deltaTime)
    {
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    /// <summary>
    /// Flips only the chosen axes, e.g. horizontal only turns (0.5, -0.2) into (-0.5, -0.2).
    /// </summary>
    private Vector2 Invert(Vector2 velocity)
    {
        return new Vector2(m_invertHorizontally ? -velocity.x : velocity.x, m_invertVertically ? -velocity.y : velocity.y);
    }

    private void AddInversion()
    {
        SpheroApp app = SpheroApp.Instance;
        // The control is fetched anew each time, and no inversion is added when the app or its
        // control is missing.
        m_driveControl = app != null ? app.DriveControl : null;
        if (m_driveControl != null)
        {
            m_driveControl.AddVelocityModification(Invert);
        }
    }

    private void RemoveInversion()
    {
        if (m_driveControl != null)
        {
            // Removal matches because a delegate of the same method on the same instance compares
            // equal; clearing the field makes a stop after a pause do nothing.
            m_driveControl.RemoveVelocityModification(Invert);
            m_driveControl = null;
        }
    }
}
