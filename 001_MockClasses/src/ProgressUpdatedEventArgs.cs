using System;

/// <summary>
/// A part's progress toward its goal, raised each time the part reports progress.
/// </summary>
public class ProgressUpdatedEventArgs : EventArgs
{
    public int Goal { get; set; }
    public int CurrentProgress { get; set; }
}
