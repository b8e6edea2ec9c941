using System;

/// <summary>
/// Raised when an AfterEffectAnimation has played its last frame.
/// </summary>
public class AnimationEventArgs : EventArgs
{
}
