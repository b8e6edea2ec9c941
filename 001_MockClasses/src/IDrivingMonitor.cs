/*
 * Drive notifications covering speed scale changes, drive start, ongoing driving and drive end.
 */
using System;

public interface IDrivingMonitor
{
    event EventHandler<SpeedScaleEventArgs> SpeedScaleChanged;
    event EventHandler<DriveEventArgs> DriveStarted;
    event EventHandler<DriveEventArgs> DriveEnded;
    event EventHandler<DriveEventArgs> Driving;
}
