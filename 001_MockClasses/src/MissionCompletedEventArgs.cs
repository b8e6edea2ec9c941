/*
 * Carries the mission whose goals were all completed to completion handlers.
 */
using System;

public class MissionCompletedEventArgs : EventArgs
{
    public Mission Mission { get; set; }
}
