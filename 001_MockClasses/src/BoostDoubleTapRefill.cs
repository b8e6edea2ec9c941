/*
 * Buys a boost refill and plays a sound on two clicks within 0.35 seconds, counted only while
 * boost is empty and a refill is affordable.
 */
using UnityEngine;

public class BoostDoubleTapRefill : MonoBehaviour
{
	[SerializeField]
	AudioClip m_audioClip;

	const float kDefaultClickTimeout = 0.350f;
	float m_lastClickTime;
	int m_clickCount;

	SoundPlayer SoundPlayer { get; set; }

	void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		if (app != null)
		{
			SoundPlayer = SpheroApp.Instance.SoundPlayer;
		}
	}
	
	void Update()
	{
	}

	void OnClick()
	{
		if (!ShouldCountTaps())
		{
			m_clickCount = 0;
			return;
		}

		float now = Time.time;
		// Example: clicks at 1.00 and 1.30 are 0.30 apart, so the count reaches 2 and a refill is
		// bought; a gap of 0.40 restarts the count at 1.
		if (now - m_lastClickTime <= kDefaultClickTimeout)
		{
			++m_clickCount;
			if(m_clickCount >= 2)
			{
				SpheroApp app = SpheroApp.Instance;
				if (app == null)
				    return;
				
				app.ConsumableControl.CoreProducts.BoostRefill.Buy();

				if (SoundPlayer != null)
					SoundPlayer.PlaySound(m_audioClip, 1.0f, 1.0f);

				m_clickCount = 0;
			}
		}
		else
		{
			m_clickCount = 1;
		}

		m_lastClickTime = Time.time;
	}

	bool ShouldCountTaps()
	{
		SpheroApp app = SpheroApp.Instance;
		if (app == null) 
			return false;
		
		if (app.DriveControl.BoostRemaining > 0.0f) 
			return false;

		if (!app.ConsumableControl.CanAffordBoostRefill())
			return false;

		return true;
	}
}
