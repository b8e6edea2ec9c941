/*
 * Holds one clip per language and picks the clip for the device's system language, falling back to
 * a clip marked as default. It plays the chosen clip either through the shared SoundPlayer on a
 * serialized named source, or directly on a caller's AudioSource.
 */
using UnityEngine;
using RennoVex;

[System.Serializable]
public class LocalizedAudioClip 
{
	[System.Serializable]
	public class LocalizedAudio
	{
		[SerializeField]
		private AudioClip m_audioClip;
		
		[SerializeField]
		private bool m_default;
		
		[SerializeField]
		private SystemLanguage m_language =	SystemLanguage.English;
		
		public AudioClip AudioClip
		{
			get { return m_audioClip; }
		}
		
		public SystemLanguage Language
		{
			get { return m_language; }
		}
		
		public bool Default
		{
			get { return m_default; }
		}
	}
	
	[SerializeField]
	private LocalizedAudio[] m_tutorialAudioArray;
	
	public LocalizedAudio[] TutorialAudioArray
	{
		get { return m_tutorialAudioArray; }
	}
	
	[SerializeField]
	private AudioSourceName _audioSource;
	
	private AudioClip GetAudioClip()
	{
		// With an empty array no clip is chosen and null is returned.
		if(m_tutorialAudioArray.Length < 1)
		{
			return null;
		}
		
		AudioClip defaultClip = null;
		
		// The first entry whose language matches wins at once. A later default entry overwrites an
		// earlier one, so the last default is used when nothing matches. For example, with entries
		// French default and German default on an English system, the German clip is returned.
		foreach(LocalizedAudio clip in m_tutorialAudioArray)
		{
			if(clip.Language == Application.systemLanguage)
			{
				return clip.AudioClip;
			}
			else if(clip.Default)
			{
				defaultClip = clip.AudioClip;
			}
		}
		
		return defaultClip;
	}
	
	/// <summary>
	/// Play the tutorial audio clip using the sound player.
	/// </summary>
    public void PlayAudioClip( SoundPlayer soundPlayer, float volume = 1.0f, float pitch = 1.0f)
    {
        if( soundPlayer == null )
        {
            return;
        }

        AudioClip targetClip = GetAudioClip();
        soundPlayer.PlaySound(targetClip, _audioSource, volume, pitch);
    }
	
	/// <summary>
	/// Play on a specific audio source.  This can be useful if you need
	/// spacial sound.
	/// </summary>
	public void PlayAudioClip(AudioSource source, float volume = 1.0f, float pitch = 1.0f, bool loop = false)
	{
		source.clip = GetAudioClip();
		source.loop = loop;
		source.pitch = pitch;
		source.volume = volume;
		source.Play();
	}
}
