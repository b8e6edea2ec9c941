using System;

/// <summary>
/// Message is a localization key naming the reason; Icon shows it.
/// </summary>
public class MissionFailedEventArgs : EventArgs
{
    public Mission Mission { get; set; }
    public string Message { get; set; }
    public MissionIconId Icon { get; set; }
}
