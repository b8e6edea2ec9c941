using System;
using System.Collections.Generic;

/// <summary>
/// The missions a picker has just found within reach.
/// </summary>
public class ChallengesAvailableEventArgs : EventArgs
{
    public List<Mission> AvailableChallenges { get; set; }
}
