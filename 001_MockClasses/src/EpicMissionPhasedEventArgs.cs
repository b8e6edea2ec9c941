using System;

/// <summary>
/// An epic mission moved on to its next phase.
/// </summary>
public class EpicMissionPhasedEventArgs : EventArgs
{
    public EpicMission Mission { get; set; }
    public MissionPhase Phase { get; set; }
}
