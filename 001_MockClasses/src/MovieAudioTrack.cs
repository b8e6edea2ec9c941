/*
 * A serializable soundtrack entry holding a clip, its language and a default flag, all set in the
 * inspector. It also holds runtime state that Play records when it is handed an AudioSource.
 */
using UnityEngine;

[System.Serializable]
public class MovieAudioTrack {
    [SerializeField]
    private AudioClip m_audioTrack;
    private AudioSource m_audioSource;
    [SerializeField]
    private SystemLanguage m_language = SystemLanguage.English;
    [SerializeField]
    private bool m_defaultTrack;
    /// <summary>
    /// This flag is set by Play and gates whether the controller syncs this track's AudioSource.
    /// </summary>
    private bool m_playing;

    public SystemLanguage Langauge
    {
        get { return m_language; }
    }

    public AudioClip AudioTrack
    {
        get { return m_audioTrack; }
    }

    public AudioSource AudioSource
    {
        get { return m_audioSource; }
    }

    public bool DefaultTrack
    {
        get { return m_defaultTrack; }
    }

    public bool Playing
    {
        get { return m_playing; }
        set { m_playing = value; }
    }

    public void Play(AudioSource source)
    {
        m_playing = true;
        source.clip = m_audioTrack;
        source.spatialBlend = 0.5f;
        // The source is kept so the controller can read AudioSource for pitch syncing. It stays
        // null until Play runs.
        m_audioSource = source;
        m_audioSource.Play();
    }
}
