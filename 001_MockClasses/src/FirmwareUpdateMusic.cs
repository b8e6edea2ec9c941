/*
 * Plays a clip through the app's SoundPlayer while this object lives. Start fetches the
 * SoundPlayer and calls PlaySound, which keeps the AudioSource it returns. OnDestroy stops that
 * source if it is still playing. With no clip assigned, nothing is played and nothing is stopped.
 */
using UnityEngine;


/// <summary>
/// Monobehaviour to play music during download of firmware in the utility app.
/// </summary>	
public class FirmwareUpdateMusic : MonoBehaviour
{		
    private SoundPlayer SoundPlayer { get; set; }

    [SerializeField]
	private AudioClip m_soundClip;
	
	[SerializeField]
	private float m_volume = 1.0f;
	
	[SerializeField]
	private float m_pitch = 1.0f;
	
	private AudioSource source;

    void Start()
    {
        SoundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;
		PlaySound();
    }
	
	void PlaySound()	
	{
        if (m_soundClip != null)
        {
            source = SoundPlayer.PlaySoundNewSource(m_soundClip, m_volume, m_pitch, true);
        }
    }

    void StopSound()
    {
        if (m_soundClip != null && source != null)
        {
            if (source.isPlaying)
            {
                source.Stop();
            }
        }
    }

    void OnDestroy()
    {
        StopSound();
    }
}
