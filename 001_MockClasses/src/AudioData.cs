using UnityEngine;

/// <summary>
/// Wrapper for Audioclips that add properties and functionality.
/// </summary>
[System.Serializable]
public class AudioData
{
    /// <summary>
    /// AudioClip used when the button is released normally.
    /// </summary>
    [SerializeField]
    private AudioClip m_audioClip;

    /// <summary>
    /// Property for accessing the audioclip.
    /// </summary>
    public AudioClip AudioClip
    {
        get
        {
            return m_audioClip;
        }
    }

    /// <summary>
    /// Determines if the audio will be infinitely looped.
    /// </summary>
    [SerializeField]
    private bool m_loop = false;

    /// <summary>
    /// Volume of the audio.
    /// </summary>
    [SerializeField]
    private float m_volume = 1.0f;

    /// <summary>
    /// Property to access the audio volume.
    /// </summary>
    public float Volume
    {
        get
        {
            return m_volume;
        }
    }


    /// <summary>
    /// Pitch of the audio.
    /// </summary>
    [SerializeField]
    private float m_pitch = 1.0f;

    /// <summary>
    /// Property to access the audio pitch.
    /// </summary>
    public float Pitch
    {
        get
        {
            return m_pitch;
        }
    }

    /// <summary>
    /// Property to access the loop flag.
    /// </summary>
    public bool Loop
    {
        get
        {
            return m_loop;
        }
    }

    /// <summary>
    /// Play the audio. Use the provided source or play inside an available source.
    /// </summary>
    /// <param name="soundPlayer">The SoundPlayer used to play the sound.</param>
    /// <param name="newSource">Play the sound using a dedicated source.</param>
    public AudioSource PlaySound(SoundPlayer soundPlayer, bool newSource = false, bool loop = false)
    {
        if (newSource)
        {
            // The loop flag is always passed as false and then overwritten by the loop argument.
            // The serialized Loop value is not used here.
            AudioSource newAudioSource = soundPlayer.PlaySoundNewSource(AudioClip, Volume, Pitch, false);
            // Both branches assume the SoundPlayer returns a non-null source.
            newAudioSource.loop = loop;
            return newAudioSource;
        }
        else
        {
            AudioSource source = soundPlayer.PlaySound(AudioClip, Volume, Pitch);
            source.loop = loop;
            return source;
        }
    }
}
