/*
 * Plays a localized clip m_delay seconds after TutorialController reports that the linked tutorial
 * ended, whether or not it was completed. Start subscribes and OnDestroy unsubscribes through
 * TutorialController.Instance.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundOnTutorialEnded : MonoBehaviour {

	[SerializeField] private LocalizedAudioClip m_soundClip;
	[SerializeField] private float m_delay;
	[SerializeField] Tutorial _tutorial;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;

	private SoundPlayer SoundPlayer { get; set; }

	private void Start()
	{
		TutorialController.Instance.OnTutorialEnded += HandleOnTutorialEnded;
	}

	private void OnDestroy()
	{
		TutorialController.Instance.OnTutorialEnded -= HandleOnTutorialEnded;
	}

	private void HandleOnTutorialEnded( Tutorial tutorial, bool completed )
	{
		// Tutorials are matched by name, so any tutorial object with the same name as the linked
		// one triggers the sound.
		if( tutorial.name != _tutorial.name )
		{
			return;
		}

		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}

		SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;

		StartCoroutine(PlaySoundClip());
	}

	private IEnumerator PlaySoundClip()
	{
		yield return new WaitForSeconds( m_delay );
		m_soundClip.PlayAudioClip(SoundPlayer, m_volume, m_pitch);
	}
}
