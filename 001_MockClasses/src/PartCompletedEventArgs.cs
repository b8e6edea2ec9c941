using System;

/// <summary>
/// Raised once when a part reaches its goal.
/// </summary>
public class PartCompletedEventArgs : EventArgs
{
}
