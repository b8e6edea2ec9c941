/*
 * Plays audio clips on AudioSource components attached to the scene's AudioListener, honouring the
 * sound setting from SettingsControl. Instances come only from the nested Factory, which requires
 * a SettingsControl and sets MasterVolume to 1. Callers choose between the single shared source
 * from GetAudioSource, per-name sources cached in a dictionary, and a fresh component for each
 * call. When no usable listener exists or sound is off, the play methods log why and return the
 * source, which may be null.
 */
using System.Collections.Generic;

using UnityEngine;

public class SoundPlayer
{
	public float MasterVolume { get; set; }
	
	private SettingsControl SettingsControl { get; set; }
	
	private AudioListener m_audioListener;
	
	/// <summary>
	/// Finds an existing AudioListener and caches it. If none exists, it adds one to the main
	/// camera or, failing that, to any camera, and returns null when there is no camera.
	/// </summary>
	private AudioListener AudioListener
	{
		get
		{
			if (m_audioListener == null)
			{
				m_audioListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
			}
			if (m_audioListener == null)
			{
				Camera camera = Camera.main;
				if (camera == null)
				{
					camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
				}
				if (camera != null)
				{
					m_audioListener = camera.gameObject.AddComponent<AudioListener>();
				}
			}
			return m_audioListener;
		}
		set
		{
			m_audioListener = value;
		}
	}

	/// <summary>
	/// Holds one source per name. An entry whose component was destroyed compares equal to null and
	/// is replaced on the next request.
	/// </summary>
	private readonly Dictionary<AudioSourceName, AudioSource> _namedAudioSources = new Dictionary<AudioSourceName, AudioSource>();

	private SoundPlayer()
	{
	}
	
	private SoundPlayer( SoundPlayer player )
	{
		MasterVolume = player.MasterVolume;
        SettingsControl = player.SettingsControl;
	}

	public AudioSource PlaySound( AudioClip clip )
	{
		return PlaySound( clip, 1f, 1f );
	}

	public AudioSource PlaySound( AudioClip clip, float volume, float pitch )
	{
		AudioSource source = GetAudioSource(volume, pitch);
		if (source != null && SettingsControl.HasSound)
		{
			// Only this overload scales by MasterVolume, passing GetVolume's result as the
			// one-shot volume scale. The named and new-source overloads set only the raw volume.
			source.PlayOneShot(clip, GetVolume(volume));
		}
		else
		{
			DebugLogManager.LogInfo("Not playing sound." + (source == null ? " Source is null." : string.Empty) + (!SettingsControl.HasSound ? " Sound is off." : string.Empty));
		}
		return source;
	}

	public AudioSource PlaySound( AudioClip clip, AudioSourceName sourceName, float volume = 1f, float pitch = 1f, bool loop = false )
	{
		AudioSource source = GetAudioSource( volume, pitch, sourceName );
		if( source != null && SettingsControl.HasSound )
		{
			// Stops whatever the named source was playing, so each name plays one clip at a time
			// and a new request cuts off the old one.
			source.Stop();
			source.clip = clip;
			source.loop = loop;
			source.Play();
		}
		else
		{
			DebugLogManager.LogInfo("Not playing sound." + (source == null ? " Source is null." : string.Empty) + (!SettingsControl.HasSound ? " Sound is off." : string.Empty));
		}
		return source;
	}

	public AudioSource PlaySoundNewSource( AudioClip clip )
	{
		return PlaySoundNewSource( clip, 1f, 1f );
	}

	public AudioSource PlaySoundNewSource( AudioClip clip, float volume, float pitch, bool loop = false )
	{
		// Each call adds another AudioSource component to the listener's GameObject.
		AudioSource source = GetNewAudioSource(pitch, volume);
		if(source != null && SettingsControl.HasSound)
		{
			source.loop = loop;
			source.clip = clip;
			source.Play();
		}
		else
		{
			DebugLogManager.LogInfo("Not playing sound." + (source == null ? " Source is null." : string.Empty) + (!SettingsControl.HasSound ? " Sound is off." : string.Empty));
		}
		return source;
	}
	
	private AudioSource GetNewAudioSource(float pitch, float volume)
	{
		AudioSource source = null;
		if (AudioListener != null
		    && AudioListener.enabled 
		    && NGUITools.GetActive(AudioListener.gameObject))
		{
			source = AudioListener.gameObject.AddComponent<AudioSource>();
			source.pitch = pitch;
			source.volume = volume;
		}
		return source;
	}
	
	public AudioSource GetAudioSource( float volume, float pitch, AudioSourceName name )
	{
		// If no source could be created, null is stored and the next call tries again.
		if (!_namedAudioSources.ContainsKey(name) || _namedAudioSources[name] == null)
		{
			AudioSource source = GetNewAudioSource(pitch, volume);
			_namedAudioSources[name] = source;
		}
		return _namedAudioSources[name];
	}

	public AudioSource GetAudioSource( float volume, float pitch )
	{
		AudioSource source = null;
		if(AudioListener != null && AudioListener.enabled && NGUITools.GetActive(AudioListener.gameObject))
		{
			// An existing AudioSource is reused, so each call changes pitch and volume
			// for every user of that source.
			source = AudioListener.GetComponent<AudioSource>();
			if (source == null) source = AudioListener.gameObject.AddComponent<AudioSource>();
			source.pitch = pitch;
			source.volume = volume;
		}
		if( source == null )
		{
			DebugLogManager.LogInfo("Source is null. " + (AudioListener == null ? " AudioListener is null." : string.Empty));
		}
		return source;
	}
	
	/// <summary>
	/// Multiplies by MasterVolume, returns 0 when sound is off, and clamps negative values to 0.
	/// For example, 0.5 with MasterVolume 0.8 gives 0.4, and -1 gives 0.
	/// </summary>
	private float GetVolume(float volume)
	{
		volume *= MasterVolume;
		volume = SettingsControl.HasSound ? volume : 0f;
		volume = volume > 0f ? volume : 0f;
		return volume;
	}
	
	public class Factory
	{
		public SettingsControl SettingsControl { get; set; }
		
		public SoundPlayer Build()
		{
			if( SettingsControl == null )
			{
				Debug.Log( "Factory+Settings Control is null" );
				throw new NoSettingsControlException();
			}

			return new SoundPlayer()
			{
				SettingsControl = SettingsControl,
				MasterVolume = 1.0f
			};
		}

		public class NoSettingsControlException : System.Exception { public NoSettingsControlException(){} }
	}
}
