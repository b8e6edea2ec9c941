/*
 * Plays a cinematic on a movie texture with extra synchronized clips and at most one language
 * track, then loads the next scene when the movie finishes. Start creates one AudioSource per clip
 * and subscribes to the finish event. PlayVideo starts the video and all audio. Update keeps the
 * audio in step by adjusting pitch toward the video position and swaps subtitle labels by elapsed
 * time. PlayLanguageTrack decides whether subtitles show: they are hidden only when a track
 * matches the system language.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MMT;
using UnityEngine;

public class MovieController : MonoBehaviour {
    [SerializeField]
    private List<AudioClip> m_syncronizedAudio = new List<AudioClip>();

    [SerializeField]
    private float m_syncronizedVolume = 0.8f;

    /// <summary>
    /// This is the number of seconds between pitch corrections in Update.
    /// </summary>
    [SerializeField]
    private float m_audioSyncFrequency = 5.0f;

    [SerializeField]
    private bool m_autoPlay = true;

    [SerializeField]
    private List<MovieSubtitle> m_subtitles = new List<MovieSubtitle>();

    [SerializeField]
    private List<MovieAudioTrack> m_languageTrack = new List<MovieAudioTrack>();

    [SerializeField]
    private GameObject m_disableForVideo;

    [SerializeField]
    public MobileMovieTexture m_movieTexture;
    private List<AudioSource> m_audioSources = new List<AudioSource>();

    private bool m_shouldShowSubtitles = true;

    /// <summary>
    /// PlayVideo sets this equal to the frequency, so the first playing Update pushes it past the
    /// frequency and syncs at once.
    /// </summary>
    private float m_audioSyncDelta = 0f;

    #region Messages

    private void Awake()
    {
        // The field is static, so only the first controller to awake builds the path.
        if (s_cinematic == null) {
            s_cinematic = Path.Combine(Application.streamingAssetsPath, "FinalCinematic_YouTube_480p_700k.mp4");
        }
    }

    #endregion

    [SerializeField] private UILabel m_label;

    private MovieSubtitle m_displayedSubtitle;

    private double m_movieDuration = 122.72f;
    private LocalizationPluginStrategy m_strategy;
    private Localizer m_localizer;

    public static string s_nextSceneToShow = "DriveScene";
    public static bool s_cinematicShown = false; //only allow this once

    private static MovieController s_currentController; //singleton

    private static string s_cinematic;

    // Use this for initialization
    private void Start()
    {
        s_currentController = this;
        m_strategy = new LocalizationPluginStrategy();
        m_localizer = new Localizer();
        m_localizer.Strategy = m_strategy;
        m_elapsedTime = 0;
        // Each clip gets its own AudioSource on this GameObject, tracked for PlayVideo and for
        // syncing.
        foreach (AudioClip clip in m_syncronizedAudio) {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = m_syncronizedVolume;
            source.spatialBlend = 0.5f;
            m_audioSources.Add(source);
        }

        // With auto play on, the cinematic is marked as shown and playback is deferred until the
        // end of the frame.
        if (m_autoPlay) {
            s_cinematicShown = true;
            StartCoroutine(PlayVideoDelayed());
        }

        // This throws if m_movieTexture is not assigned.
        m_movieTexture.onFinished += OnFinished;
    }

    void OnFinished(MobileMovieTexture sender)
    {
        OnMovieFinished();
    }



    void OnMovieFinished()
    {
        LoadNextScene();
    }

    public static void LoadNextScene()
    {
        // Loads "NameSphero" unless IsSpheroNamed returns true, in which case it loads
        // s_nextSceneToShow, which defaults to "DriveScene".
        string nextScene = LoadSceneOnConnectionNameSphero.IsSpheroNamed() ? s_nextSceneToShow : "NameSphero";
        Application.LoadLevel(nextScene);
    }

    double m_elapsedTime = 0;

    private IEnumerator PlayVideoDelayed()
    {
        //this is just to make sure we don't play immediately after we lost the app focus
        yield return new WaitForEndOfFrame();
        PlayVideo();
    }

    /// <summary>
    /// Play the video.
    /// </summary>
    public void PlayVideo()
    {
        //Log move analytics info
        if (SingletonBehaviour<SpheroApp>.Instance.SettingsControl.FirstCinematicView) {
            SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.Log("CinematicViewFirstRun", true);
        }
        SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.Log("CinematicView", true);

        // This forces an immediate audio sync on the first Update after playback starts.
        m_audioSyncDelta = m_audioSyncFrequency;

        m_movieTexture.Play();

        PlayLanguageTrack();

        foreach (AudioSource source in m_audioSources) {
            source.Play();
        }
    }

    void PlayLanguageTrack()
    {
        // An exact match on the system language plays that track and hides subtitles. Otherwise
        // the first default track plays with subtitles on. If neither exists, no track plays and
        // subtitles still show. For example, with a French system and English (default) and German
        // tracks, English plays with subtitles. Each call adds a new AudioSource.
        foreach (MovieAudioTrack track in m_languageTrack) {
            if (track.Langauge == Application.systemLanguage) {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                track.Play(source);
                m_shouldShowSubtitles = false;
                return;
            }
        }
        foreach (MovieAudioTrack track in m_languageTrack) {
            if (track.DefaultTrack) {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                track.Play(source);
                m_shouldShowSubtitles = true;
                return;
            }
        }
        m_shouldShowSubtitles = true;
    }

    void SyncSource(AudioSource source)
    {
        double percentDone = 0;
        percentDone = m_movieTexture.PercentDone;

        // The target sample is clip.samples × percentDone. For example, 1,000,000 × 0.5 gives
        // 500,000. A source at 498,000 is 2000 behind, so its pitch rises by 1%. The factors
        // compound across syncs, for example 1.01 then 1.0201, until the source is within 500
        // samples and the pitch resets to 1.
        if (Mathf.Abs(source.timeSamples - (int)(source.clip.samples * percentDone)) < 500) {
            source.pitch = 1;
        } else if (source.timeSamples < (int)(source.clip.samples * percentDone)) {
            source.pitch *= 1.01f;
        } else if (source.timeSamples > (int)(source.clip.samples * percentDone)) {
            source.pitch *= 0.99f;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        bool isPlaying = false;
        double percentDone = 0;
        double elapsedTime = 0;

        isPlaying = m_movieTexture.IsPlaying;
        percentDone = m_movieTexture.PercentDone;
        elapsedTime = m_movieTexture.ElapsedTime;

        if (isPlaying) {
            m_audioSyncDelta += Time.deltaTime;

            // Every frame, any source within 500 samples of the target returns to normal pitch.
            // This stops a correction as soon as it lands, while new corrections happen only every
            // m_audioSyncFrequency seconds.
            foreach (AudioSource source in m_audioSources) {
                if (Mathf.Abs(source.timeSamples - (int)(source.clip.samples * percentDone)) < 500) {
                    //playing at the right pitch
                    source.pitch = 1;
                }
            }
            foreach (MovieAudioTrack track in m_languageTrack) {
                if (track.Playing) {
                    AudioSource source = track.AudioSource;
                    if (Mathf.Abs(source.timeSamples - (int)(source.clip.samples * percentDone)) < 500) {
                        //playing at the right pitch
                        source.pitch = 1;
                    }
                }
            }

            if (m_audioSyncDelta > m_audioSyncFrequency) {
                m_audioSyncDelta = 0;
                foreach (AudioSource source in m_audioSources) {
                    SyncSource(source);
                }
                foreach (MovieAudioTrack track in m_languageTrack) {
                    if (track.Playing) {
                        SyncSource(track.AudioSource);
                    }
                }
            }
        }
        // An expired subtitle is cleared by setting the label to a single space.
        if (m_displayedSubtitle != null &&
            elapsedTime > m_displayedSubtitle.StartTime + m_displayedSubtitle.Duration) {
            if (m_label != null) {
                m_label.text = " ";
            }
            m_displayedSubtitle = null;
        }
        if (m_displayedSubtitle == null) {
            // Returning here ends Update, which is safe because nothing follows.
            if (!m_shouldShowSubtitles) {
                return;
            }
            foreach (MovieSubtitle subtitle in m_subtitles) {
                // Strict bounds mean a subtitle starting exactly at the elapsed time shows a frame
                // later. The first matching entry in list order wins.
                if (subtitle.StartTime < elapsedTime && subtitle.StartTime + subtitle.Duration > elapsedTime) {
                    if (m_label != null) {
                        m_label.text = m_localizer.Localize(subtitle.LocalizedKey);
                        // The UIAnchor is added on demand, and each subtitle sets its own side and
                        // language-dependent offset.
                        UIAnchor anchor = m_label.GetComponent<UIAnchor>();
                        if (anchor == null) {
                            anchor = m_label.gameObject.AddComponent<UIAnchor>();
                        }
                        anchor.side = subtitle.Anchor;
                        anchor.relativeOffset = subtitle.RelativeOffset;
                    }
                    // This is recorded even with no label, so expiry timing still works.
                    m_displayedSubtitle = subtitle;
                    break;
                }
            }
        }
    }
}
