/*
 * Event data carrying the Mission that a start event refers to.
 */
using System;

public class MissionStartedEventArgs : EventArgs
{
    public Mission Mission { get; set; }
}
