/*
 * Plays a localized clip in Start only if TutorialController reports that the linked tutorial has
 * not been viewed and SpheroApp exists. Otherwise nothing plays and it is not retried.
 */
using UnityEngine;

public class PlaySoundOnStartIfTutorialNotPlayed : MonoBehaviour {

	[SerializeField] private LocalizedAudioClip m_soundClip;
	[SerializeField] Tutorial _tutorial;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;

	private SoundPlayer SoundPlayer { get; set; }

	private void Start()
	{
		if (TutorialController.Instance.TutorialHasBeenViewed(_tutorial))
		{
			return;
		}

		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}

		SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;

		m_soundClip.PlayAudioClip(SoundPlayer, m_volume, m_pitch);
	}
}
