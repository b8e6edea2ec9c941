/*
 * Event data carrying the updated progress value toward the next challenge.
 */
using System;

public class ProgressToNextChallengeUpdatedEventArgs : EventArgs
{
    public float Progress { get; set; }
}
