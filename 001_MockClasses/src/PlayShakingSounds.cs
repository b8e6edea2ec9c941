/*
 * Scene singleton behind IShakeSoundPlayer that plays the shake-down and shake-up clips through
 * SpheroApp's SoundPlayer. It also mutes or unmutes a linked PlayCollisionSounds by setting its
 * DisableSounds flag.
 */
using UnityEngine;

/// <summary>
/// Plays the shake up shake down sounds
/// </summary>
public class PlayShakingSounds : SingletonBehaviour<PlayShakingSounds>, IShakeSoundPlayer {

    [SerializeField] private AudioClip m_shakeDownSound;
    [SerializeField] private AudioClip m_shakeUpSound;
	[SerializeField] private PlayCollisionSounds m_collisionSounds;

	/// <summary>
	/// Stays null until Start finds SpheroApp, and until then both play methods return without
	/// sound, so calls made before Start or without SpheroApp are dropped.
	/// </summary>
	private SoundPlayer m_soundPlayer;

	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;

	public void TurnOffCollisionSounds()
	{
		// With no linked component assigned, both toggles do nothing.
		if( m_collisionSounds != null )
		{
			m_collisionSounds.DisableSounds = true;
		}
	}

	public void TurnOnCollisionSounds()
	{
		if( m_collisionSounds != null )
		{
			m_collisionSounds.DisableSounds = false;
		}
	}

	private void Start()
	{
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app == null)
		{
			return;
		}
		m_soundPlayer = app.SoundPlayer;
	}

   	public void PlayShakeDownSound()
   	{
   		if( m_soundPlayer == null )
   		{
   			return;
   		}
   		m_soundPlayer.PlaySound( m_shakeDownSound, m_volume, m_pitch );
   	}
   
   	public void PlayShakeUpSound()
   	{
   		if( m_soundPlayer == null )
   		{
   			return;
   		}
   		m_soundPlayer.PlaySound( m_shakeUpSound, m_volume, m_pitch );
   	}
}
