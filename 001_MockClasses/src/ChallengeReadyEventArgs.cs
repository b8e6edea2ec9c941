using System;
using System.Collections.Generic;

/// <summary>
/// The missions that are ready to be played.
/// </summary>
public class ChallengeReadyEventArgs : EventArgs
{
    public List<Mission> AvailableChallenges { get; set; }
}
