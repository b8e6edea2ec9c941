/*
 * Measures frame rate and shows it on screen. Each Update takes the frame rate from the real time
 * since the previous frame and updates the lowest and highest rates seen. It also keeps the most
 * recent rates, up to m_timingsCount of them, and averages them. The lowest and highest average
 * are only updated once that window is full. OnGUI draws these figures and a Reset button, and the
 * reset is applied at the start of the next Update.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    [SerializeField]
    private int m_timingsCount = 30;

	[SerializeField]
	private Rect m_fpsRect = new Rect(10.0f, 10.0f, 300.0f, 60.0f);

	[SerializeField]
	private Rect m_resetRect = new Rect(10.0f, 80.0f, 100.0f, 20.0f);

	private LinkedList<float> m_frameTimings = new LinkedList<float>();

	private bool m_resetMinMax = false;
	private float m_lastTime;
	private float m_averageFrameCount = 0.0f;

	private float m_minFramerate = float.MaxValue;
	private float m_maxFramerate = float.MinValue;

	private float m_minAverage = float.MaxValue;
	private float m_maxAverage = float.MinValue;

	void Start()
	{
		m_lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (m_resetMinMax)
		{
			m_minFramerate = float.MaxValue;
			m_maxFramerate = float.MinValue;
			m_minAverage = float.MaxValue;
			m_maxAverage = float.MinValue;
			m_resetMinMax = false;
		}

		float currentTime = Time.realtimeSinceStartup;
		// The frame rate is the inverse of the real seconds elapsed, so a 0.02s frame gives 50.
		float currentFramerate = 1.0f / (currentTime - m_lastTime);
		m_lastTime = currentTime;


		if (m_minFramerate > currentFramerate)
		{
			m_minFramerate = currentFramerate;
		}

		if (m_maxFramerate < currentFramerate)
		{
			m_maxFramerate = currentFramerate;
		}

		// This keeps the window at m_timingsCount entries. At 30 entries the oldest is dropped
		// before the new one is added, so the count stays at 30.
		if (m_frameTimings.Count >= m_timingsCount)
		{
			m_frameTimings.RemoveFirst();
		}

		m_frameTimings.AddLast(currentFramerate);

		m_averageFrameCount = 0.0f;

		foreach (var time in m_frameTimings)
		{
			m_averageFrameCount += time;
		}
		m_averageFrameCount /= (float)m_frameTimings.Count;

		// Averages from a partly filled window, such as the first frames after start, never set
		// the lowest or highest average.
		if (m_frameTimings.Count == m_timingsCount)
		{
			if (m_minAverage > m_averageFrameCount)
			{
				m_minAverage = m_averageFrameCount;
			}

			if (m_maxAverage < m_averageFrameCount)
			{
				m_maxAverage = m_averageFrameCount;
			}
		}
	}

	void OnGUI()
	{
        StringBuilder outputString = new StringBuilder();
        outputString.Append("FPS: ").Append(m_averageFrameCount).Append(" over ").Append(m_frameTimings.Count);
        outputString.Append("\nMin:").Append(m_minFramerate).Append("; Max:").Append(m_maxFramerate);
        outputString.Append("\n(Average) Min:").Append(m_minAverage).Append("; Max:").Append(m_maxAverage);
        GUI.Label(m_fpsRect, outputString.ToString());
		

		if (GUI.Button(m_resetRect, "Reset"))
		{
			ResetCounters();
		}

	}

	/// <summary>
	/// This only sets a flag. The values shown stay as they are until the next Update clears them.
	/// </summary>
	public void ResetCounters()
	{
		m_resetMinMax = true;
	}
}
