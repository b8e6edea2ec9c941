// Stand-in for the Unity engine: audio. Nothing is heard; an AudioSource records what it plays.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip() { }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public int samples { get; set; }
        public int frequency { get; set; } = 44100;
    }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] float m_startTime;
        [System.NonSerialized] float m_pausedAt = -1f;
        [System.NonSerialized] bool m_playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        // The last clip given to PlayOneShot.
        [field: System.NonSerialized] public AudioClip lastOneShot { get; private set; }

        // Playing lasts from Play until Stop or Pause, or until a non-looping clip of known length has run out (in game time).
        public bool isPlaying => m_playing && m_pausedAt < 0f && (loop || clip == null || clip.length <= 0f || Elapsed < clip.length / Mathf.Max(pitch, 1e-6f));
        float Elapsed => (m_pausedAt >= 0f ? m_pausedAt : Time.time) - m_startTime;

        public float time
        {
            get => m_playing ? Elapsed * pitch : 0f;
            set => m_startTime = Time.time - value / Mathf.Max(pitch, 1e-6f);
        }
        public int timeSamples
        {
            get => clip == null ? 0 : (int)(time * clip.frequency);
            set => time = clip == null || clip.frequency == 0 ? 0f : (float)value / clip.frequency;
        }

        public void Play()
        {
            m_playing = true;
            m_pausedAt = -1f;
            m_startTime = Time.time;
        }
        public void Pause() { if (m_playing && m_pausedAt < 0f) m_pausedAt = Time.time; }
        public void Stop() { m_playing = false; m_pausedAt = -1f; }
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }

    public class AudioListener : Behaviour
    {
    }
}
