/*
 * Drives boost audio from three DriveControl events. When a boost begins, it plays a start clip
 * plus a looping clip. It stops the loop when the boost ends or runs dry, and plays an end clip
 * only when boost is left over. It also opens and closes a timed analytics event named "Boost".
 * OnDestroy calls OnStop, which removes all three handlers if Start subscribed them.
 */
using UnityEngine;

public class PlaySoundOnBoost : MonoBehaviour
{
	[SerializeField] private AudioClip m_startBoostSound;
	[SerializeField] private AudioClip m_boostingSound;
	[SerializeField] private AudioClip m_stopBoostingSound;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;
	
	private AudioSource BoostingAudioSource { get; set; }
	private DriveControl DriveControl { get; set; }
	private SoundPlayer SoundPlayer { get; set; }
	
	private void Start()
	{
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}
		DriveControl = SingletonBehaviour<SpheroApp>.Instance.DriveControl;
		SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;
		DriveControl.BoostStartedEvent += HandleBoostStartedEvent;
		DriveControl.BoostEndedEvent += HandleBoostEndedEvent;
		DriveControl.BoostNotificationEvent += HandleBoostNotificationEvent;
	}
	
	private void OnDestroy()
	{
		OnStop();
	}
	
	private void OnStop()
	{
		if (DriveControl != null)
		{
			DriveControl.BoostStartedEvent -= HandleBoostStartedEvent;
			DriveControl.BoostEndedEvent -= HandleBoostEndedEvent;
			DriveControl.BoostNotificationEvent -= HandleBoostNotificationEvent;
		}
	}
	
	private void HandleBoostEndedEvent(object sender, BoostNotificationEventArgs e)
	{
		if (BoostingAudioSource != null)
		{
			BoostingAudioSource.Stop();
			BoostingAudioSource.loop = false;
		}
		SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.EndTimedEvent("Boost");
		
		// Below the threshold the boost ran out, so the stop clip is skipped. Either way, the loop
		// and the timed event were already stopped above.
		if (e.BoostRemaining < 0.003921569f)
		{
			return;
		}

		if (m_stopBoostingSound != null)
		{
			SoundPlayer.PlaySound(m_stopBoostingSound, m_volume, m_pitch);
		}
	}

	private void HandleBoostNotificationEvent(object sender, BoostNotificationEventArgs e)
	{
		// Stops the loop as soon as a notification shows boost below the threshold, without
		// waiting for the end event.
		if (e.BoostRemaining < 0.003921569f && BoostingAudioSource != null)
		{
			BoostingAudioSource.Stop();
			BoostingAudioSource.loop = false;
			SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.EndTimedEvent("Boost");
		}
	}
	
	private void HandleBoostStartedEvent(object sender, BoostNotificationEventArgs e)
	{
		// A boost that begins below the threshold, for example with 0 remaining, logs nothing and
		// plays nothing, while 0.5 passes and continues.
		if (e.BoostRemaining < 0.003921569f)
		{
			return;
		}
		
		SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.Log("Boost", true);

		if (m_startBoostSound != null)
		{
			SoundPlayer.PlaySound(m_startBoostSound, m_volume, m_pitch);
		}
		if (m_boostingSound != null)
		{
			BoostingAudioSource = SoundPlayer.GetAudioSource(m_volume, m_pitch);
			if (BoostingAudioSource != null)
			{
				BoostingAudioSource.loop = true;
				BoostingAudioSource.clip = m_boostingSound;
				BoostingAudioSource.Play();
			}
		}
	}
}
