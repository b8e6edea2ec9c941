/*
 * Plays a localized clip once, through SpheroApp's SoundPlayer, when the object starts. If
 * SpheroApp is missing, nothing plays and the clip is never tried again.
 */
using UnityEngine;

public class PlayLocalizedSoundOnStart : MonoBehaviour {

	[SerializeField] private LocalizedAudioClip m_soundClip;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;

	private SoundPlayer SoundPlayer { get; set; }

	private void Start()
	{
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}

		SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;

		m_soundClip.PlayAudioClip(SoundPlayer, m_volume, m_pitch);
	}	
}
