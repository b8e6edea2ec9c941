/*
 * Plays an assigned clip once in Start through SpheroApp's SoundPlayer, and does nothing when
 * SpheroApp, the player or the clip is missing.
 */
using UnityEngine;

public class PlaySoundOnStart : MonoBehaviour
{
	[SerializeField] private AudioClip m_soundClip;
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
		if (m_soundClip != null && SoundPlayer != null)
		{
			SoundPlayer.PlaySound(m_soundClip, m_volume, m_pitch);
		}
	}
}
