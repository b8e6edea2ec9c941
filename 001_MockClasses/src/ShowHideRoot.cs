/*
 * Slides a panel on or off screen with UITweenOffscreen. The object is activated when Show starts
 * and deactivated only after the hide tween finishes. Shown changes at once, while m_animatedOut
 * changes only on activation or hide completion, and Update reapplies that flag to the object's
 * active state.
 */
using UnityEngine;
using System;

public class ShowHideRoot : MonoBehaviour 
{
	[System.Serializable]
	public class TweenData
	{
		public float Duration;
		public UIAnchor.Side Side;
	}

	public delegate void OnHideCompleteDelegate();
	public event OnHideCompleteDelegate OnHideCompleteEvent;

	[SerializeField] private TweenData m_animateInData;
	[SerializeField] private TweenData m_animateOutData;
	private UITweenOffscreen m_lastTween;
	private Transform m_transform;
	private bool m_shown;

	private bool m_animatedOut = true;
	
	public bool Shown{ get { return m_shown; } }
 
	private void Awake () 
	{
		m_transform = transform;
	}
	
	private void Update () 
	{
		UpdateActive();
	}

	public void Show()
	{
		Show(m_animateInData);
	}

	public void Show(TweenData data)
	{
		float localZ = m_transform.localPosition.z;

		m_lastTween = UITweenOffscreen.Begin(gameObject, data.Duration, data.Side, false, new Vector3(0, 0, localZ )); 
		m_lastTween.IgnoreDepth = true;
		// Clearing the finish handlers drops a pending OnHideComplete from an interrupted Hide,
		// which would otherwise deactivate the panel just shown.
		m_lastTween.onFinished.Clear();
		gameObject.SetActive(true);
		m_shown = true;
		m_animatedOut = false;

		// Puts the panel at the tween's starting point at once, so it never shows a frame at its
		// old position.
		m_lastTween.Sample(0,false);
	}

	public void Hide()
	{
		Hide(m_animateOutData);
	}

	public void Hide(TweenData data)
	{
		m_lastTween = UITweenOffscreen.Begin(gameObject, data.Duration, data.Side, true, m_transform.localPosition); 
		m_lastTween.IgnoreDepth = true;
		// The completion handler is added as one-shot, so it runs only for this hide.
		EventDelegate.Add(m_lastTween.onFinished, OnHideComplete, true);
		m_shown = false;
	}

	void OnHideComplete()
	{
		gameObject.SetActive(false);
		m_animatedOut = true;

		if(OnHideCompleteEvent != null)
		{
			OnHideCompleteEvent();
		}
	}

	void UpdateActive()
	{
		bool targetState = !m_animatedOut;

		// While this object is active and its hide has completed, this deactivates it again.
		if(targetState != gameObject.active)
		{
			gameObject.SetActive(targetState);
		}
	}
}
