/*
 * On each level-up event from LevelControl, plays an optional clip and, when m_vibrate is set,
 * vibrates the handheld device. Start subscribes only if SpheroApp exists, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

/// <summary>
/// Plays a sound when the player levels up
/// 
/// Subscribe to LevelUpEvent
/// </summary>
public class PlaySoundOnLevelUp : MonoBehaviour
{
	[SerializeField] private AudioClip m_soundClip;
	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;
	[SerializeField] private bool m_vibrate = true;
	
	private LevelControl LevelControl { get; set; }
	private SoundPlayer SoundPlayer { get; set; }
	
	private void Start()
	{
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}
		LevelControl = SingletonBehaviour<SpheroApp>.Instance.LevelControl;
		SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;
		LevelControl.LevelUpEvent += HandleLevelUpEvent;
	}
	
	private void OnDestroy()
	{
		if (LevelControl != null)
		{
			LevelControl.LevelUpEvent -= HandleLevelUpEvent;
		}
	}
	
	private void HandleLevelUpEvent(object sender, LevelEventArgs e)
	{
		if (m_soundClip != null)
		{
			SoundPlayer.PlaySound(m_soundClip, m_volume, m_pitch);
		}
		// Vibration does not depend on the clip, so a component with no clip still vibrates on
		// level-up.
		if (m_vibrate)
		{
			Handheld.Vibrate();
		}
	}
}
