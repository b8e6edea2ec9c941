// Stand-in for the NGUI widget library: tweens and springs, run over game time in Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseInOut }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;

	List<EventDelegate> m_onFinished = new List<EventDelegate>();
	float m_factor;
	float m_direction = 1f;
	bool m_started;
	float m_delayLeft;

	// Fires when the tween reaches its end. Setting it to null drops every handler.
	public List<EventDelegate> onFinished
	{
		get { return m_onFinished ??= new List<EventDelegate>(); }
		set { m_onFinished = value; }
	}

	// How far the tween has run, 0 (from) to 1 (to).
	public float tweenFactor
	{
		get { return m_factor; }
		set { m_factor = Mathf.Clamp01(value); }
	}

	// How much tweenFactor moves per second: negative while playing in reverse.
	public float amountPerDelta
	{
		get { return (duration > 0f ? 1f / duration : 1000f) * m_direction; }
	}

	// Adds the tween to the object (or reuses the one there) and plays it forward from the start.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.m_started = false;
		comp.m_factor = 0f;
		comp.m_direction = 1f;
		comp.enabled = true;
		return comp;
	}

	// The delay counts from the first update after Begin or ResetToBeginning. A zero duration
	// reaches the end on that update.
	protected void Update()
	{
		float delta = Time.deltaTime;
		if (!m_started)
		{
			m_started = true;
			m_delayLeft = delay;
		}
		if (m_delayLeft > 0f)
		{
			m_delayLeft -= delta;
			if (m_delayLeft > 0f) return;
			delta = -m_delayLeft;
		}

		m_factor = duration > 0f ? Mathf.Clamp01(m_factor + m_direction * delta / duration) : (m_direction > 0f ? 1f : 0f);
		bool finished = m_direction > 0f ? m_factor >= 1f : m_factor <= 0f;
		Sample(m_factor, finished);
		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	// Applies the value at the given factor, shaped by method.
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseInOut) val = val * val * (3f - 2f * val);
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		m_direction = 1f;
		enabled = true;
	}

	public void PlayReverse()
	{
		m_direction = -1f;
		enabled = true;
	}

	// Back to the start of the current direction; the delay runs again.
	public void ResetToBeginning()
	{
		m_started = false;
		m_factor = m_direction > 0f ? 0f : 1f;
		Sample(m_factor, false);
	}
}

// Moves localPosition; factors past 1 overshoot the end.
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	// From the object's current scale to the given one.
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from + (to - from) * factor;
	}
}

// Tints the widget on the same object.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}

	// From the widget's current colour to the given one.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = widget != null ? widget.color : color;
		comp.to = color;
		return comp;
	}
}

// Eases localPosition toward a target each frame and stops once there.
public class SpringPosition : MonoBehaviour
{
	Vector3 m_target;
	float m_strength;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		return Begin<SpringPosition>(go, pos, strength);
	}

	protected static T Begin<T>(GameObject go, Vector3 pos, float strength) where T : SpringPosition
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.m_target = pos;
		comp.m_strength = strength;
		comp.enabled = true;
		return comp;
	}

	protected void Update()
	{
		Vector3 pos = Vector3.Lerp(transform.localPosition, m_target, 1f - (float)System.Math.Exp(-m_strength * Time.deltaTime));
		if ((pos - m_target).sqrMagnitude < 0.0001f)
		{
			pos = m_target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}

// Springs a panel (and the scroll view on it) to a position.
public class SpringPanel : SpringPosition
{
	public new static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		return Begin<SpringPanel>(go, pos, strength);
	}
}
