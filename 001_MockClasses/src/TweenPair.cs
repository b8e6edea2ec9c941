using System.Collections.Generic;

/// <summary>
/// Holds the NGUI tweeners for one element's in and out animations, chosen by tween group.
/// </summary>
public class TweenPair
{
	public enum LastState
	{
		None,
		AnimateIn,
		AnimateOut
	}

	private LastState m_lastState;
	private int m_animateInGroup;
	private int m_animateOutGroup;
	private List<UITweener> m_animateInList = new List<UITweener>();
	private List<UITweener> m_animateOutList = new List<UITweener>();

	public TweenPair(int animateInGroup, int animateOutGroup)
	{
		m_animateInGroup = animateInGroup;
		m_animateOutGroup = animateOutGroup;
	}

	public bool TryToAdd(UITweener tweener)
	{
		bool wasAdded = false;
		// Both checks run, so a tweener whose group matches both in and out lands in both lists.
		if (tweener.tweenGroup == m_animateInGroup)
		{
			m_animateInList.Add (tweener);
			wasAdded = true;
		}
		if (tweener.tweenGroup == m_animateOutGroup)
		{
			m_animateOutList.Add (tweener);
			wasAdded = true;
		}
		return wasAdded;
	}

	public void AnimateIn()
	{
		NGUIUtils.PlayList (m_animateInList, forwardIfNotPlaying: true, resetIfPlayingBackward: true);
		m_lastState = LastState.AnimateIn;
	}

	public void AnimateOut()
	{
		NGUIUtils.PlayList (m_animateOutList, forwardIfNotPlaying: true, resetIfPlayingBackward: true);
		m_lastState = LastState.AnimateOut;
	}
	
	/// <summary>
	/// Call this when the thing that this tween pair represents is about to be hidden in some
	/// way but it should only animate out if it was animating in earlier.
	/// </summary>
	public void AnimateOutIfShown()
	{
		// With state None or AnimateOut, nothing plays, so an element never shown does not animate
		// out.
		if (m_lastState == LastState.AnimateIn)
		{
			AnimateOut();
		}
	}

	public bool IsAnimating()
	{
		return !NGUIUtils.ListFinishedAnimating(m_animateInList) || !NGUIUtils.ListFinishedAnimating(m_animateOutList);
	}
}
