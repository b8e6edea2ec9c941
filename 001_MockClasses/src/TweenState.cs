/*
 * A State that slides its GameObject on or off screen for a transition. The constructor
 * deactivates the object. Show activates it and tweens it in from the side opposite the direction,
 * while Hide tweens it out toward that side and deactivates it when the tween finishes.
 */
using UnityEngine;


public class TweenState<T> : State<T>
{
	/// <summary>
	/// With a duration of zero the move completes almost at once; raising it gives a visible slide.
	/// </summary>
	private const float kTweenDuration = 0;
	protected GameObject m_baseGameObject;
	protected UITweener m_tween;

	public TweenState(GameObject baseObject)
	{
		m_baseGameObject = baseObject;
		if(m_baseGameObject)
		{
			m_baseGameObject.SetActive(false);
		}
	}

	public void Show(TransitionDirection direction)
	{
        if (m_baseGameObject != null)
		{
            m_baseGameObject.SetActive(true);
            
			UITweenOffscreen tween = UITweenOffscreen.Begin(m_baseGameObject, kTweenDuration, SideFromDirection(direction, true), false, Vector3.zero);
			tween.IgnoreDepth = true;
			// Sampling at 0 applies the tween's starting pose right away.
			tween.Sample(0, false);
			// Added as one-shot, so each handler fires once for the tween that registered it.
			EventDelegate.Add(tween.onFinished, OnTweenFinishedAnimatingIn, true);
			m_tween = tween;
		}
	}
	
	public void Hide(TransitionDirection direction)
	{
		if (m_baseGameObject != null)
		{
			UITweenOffscreen tween = UITweenOffscreen.Begin(m_baseGameObject, kTweenDuration, SideFromDirection(direction, false), true, Vector3.zero);
			tween.IgnoreDepth = true;
			tween.Sample(0, false);
			EventDelegate.Add(tween.onFinished, OnTweenFinishedAnimatingOut, true);
			m_tween = tween;
		}
	}

	/// <summary>
	/// For Up, a screen animating in enters from Bottom, and one animating out leaves by Top; Left
	/// enters from Right and leaves by Left.
	/// </summary>
	private UIAnchor.Side SideFromDirection(TransitionDirection direction, bool animatingIn)
	{
		if(animatingIn)
		{
			switch (direction)
			{
				case TransitionDirection.Up:
					return UIAnchor.Side.Bottom;
				case TransitionDirection.Down:
					return UIAnchor.Side.Top;
				case TransitionDirection.Left:
					return UIAnchor.Side.Right;
				case TransitionDirection.Right:
					return UIAnchor.Side.Left;
				default:
					break;
			}
		}
		else
		{
			switch (direction)
			{
				case TransitionDirection.Up:
					return UIAnchor.Side.Top;
				case TransitionDirection.Down:
					return UIAnchor.Side.Bottom;
				case TransitionDirection.Left:
					return UIAnchor.Side.Left;
				case TransitionDirection.Right:
					return UIAnchor.Side.Right;
			}
		}

		// Reached for any direction not matched above, in either branch; TopLeft is then used as
		// the side.
		DebugLogManager.LogWarning("This shouldn't happen - direction is unhandled", DebugLogManager.Category.Tutorials);
		return UIAnchor.Side.TopLeft;
	}

	private void OnTweenFinishedAnimatingIn()
	{
	}

	/// <summary>
	/// Deactivating only after the out tween finishes keeps the screen visible while it slides
	/// away.
	/// </summary>
	private void OnTweenFinishedAnimatingOut()
	{
        if (m_baseGameObject != null)
		{
			m_baseGameObject.SetActive(false);
		}
	}
}
