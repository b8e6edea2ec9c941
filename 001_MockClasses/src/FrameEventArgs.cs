using System;

/// <summary>
/// Raised when an AfterEffectAnimation shows a frame.
/// </summary>
public class FrameEventArgs : EventArgs
{
	public int FrameIndex { get; private set; }

	public FrameEventArgs(int frameIndex)
	{
		FrameIndex = frameIndex;
	}
}
