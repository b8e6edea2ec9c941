/*
 * Drives by vector or by heading and speed, and exposes drive state, previous values, deadzone and
 * pause events.
 */
using UnityEngine;
using System;

public interface ISpheroDriver : IDrivingMonitor
{
    bool IsDriving{ get; }
    bool IsAiming{ get; }
    bool IsPaused{ get; }
    int PreviousHeading{ get; }
    float PreviousSpeed{ get; }
    float Deadzone{ get; set; }
    /// <summary>
    /// Write-only, so callers can set the modifier but cannot read it back.
    /// </summary>
    IDriveModifier DriveModifier{ set; }

    event EventHandler<DrivePauseEventArgs> DrivePausedEvent;

    void Drive(Vector2 vector);
    void Drive(int heading, float speed);
    void Stop();
    void PauseDriving(bool paused);
}
