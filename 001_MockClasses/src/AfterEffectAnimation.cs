using System;
using UnityEngine;

/// <summary>
/// Plays an animation exported from After Effects as a run of frames, over game time at a fixed frame rate. The frame
/// shown each update raises FrameReached (a frame passed over within one update raises nothing); running past the last
/// frame stops the animation and raises AnimationEnded.
/// </summary>
public class AfterEffectAnimation : MonoBehaviour
{
	public event EventHandler<AnimationEventArgs> AnimationEnded;
	public event EventHandler<FrameEventArgs> FrameReached;

	[SerializeField]
	private int m_frameCount;
	[SerializeField]
	private float m_framesPerSecond = 30f;

	private bool m_playing;
	private int m_startFrame;
	private int m_frame;
	private float m_time;

	public void GoToAndPlay(int frame)
	{
		m_startFrame = frame;
		m_frame = -1;
		m_time = 0f;
		m_playing = true;
	}

	public void Stop()
	{
		m_playing = false;
	}

	private void Update()
	{
		if (!m_playing)
		{
			return;
		}

		m_time += Time.deltaTime;
		int frame = m_startFrame + (int)(m_time * m_framesPerSecond);
		if (frame >= m_frameCount)
		{
			m_playing = false;
			if (AnimationEnded != null)
			{
				AnimationEnded(this, new AnimationEventArgs());
			}
		}
		else if (frame != m_frame)
		{
			m_frame = frame;
			if (FrameReached != null)
			{
				FrameReached(this, new FrameEventArgs(frame));
			}
		}
	}
}
