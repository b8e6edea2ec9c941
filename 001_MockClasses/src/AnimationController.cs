/*
 * Persistent singleton that puts a delay before scene loads and then times a window after each
 * load. ApplyConfiguration stores the per-category timings and sets the delay to the largest scale
 * delay plus scale duration. LoadLevel raises OnLevelChanging, waits that delay, then loads the
 * scene. After a load, or right after an additive load, a countdown of the same length runs in
 * Update. IsAnimating is true while it runs, and OnFinishedAnimating fires once when it reaches
 * zero.
 */
using UnityEngine;
using System.Collections;

public class AnimationController : LazySingletonBehaviour<AnimationController>
{
    /// <summary>
    /// Category index that GetConfiguration treats as no category and answers with null.
    /// </summary>
    public const int kInvalidCategory = -1;

    [System.Serializable]
    public class Configuration
    {
        [SerializeField]
        private float m_scaleDelay;

        [SerializeField]
        private float m_scaleDuration;

        [SerializeField]
        private float m_flashDelay;

        [SerializeField]
        private float m_flashInDuration;

        [SerializeField]
        private float m_flashOutDuration;

        public float ScaleDelay
        {
            get
            {
                return m_scaleDelay;
            }
        }

        public float ScaleDuration
        {
            get
            {
                return m_scaleDuration;
            }
        }

        public float FlashDelay
        {
            get
            {
                return m_flashDelay;
            }
        }

        public float FlashInDuration
        {
            get
            {
                return m_flashInDuration;
            }
        }

        public float FlashOutDuration
        {
            get
            {
                return m_flashOutDuration;
            }
        }
    }

    public delegate void LevelChanging(string levelName);
    public delegate void FinishedAnimating();

    private Configuration[] m_configurationArray;
    /// <summary>
    /// Seconds left in the post-load window; zero means idle, and IsAnimating reads this value.
    /// </summary>
    private float m_levelLoadCountdown;
    private float m_delayBeforeLevelLoad;

    public event LevelChanging OnLevelChanging;
    public event FinishedAnimating OnFinishedAnimating;

    public bool IsAnimating
    {
        get
        {
            return m_levelLoadCountdown > 0f;
        }
    }

    public float DelayBeforeLevelLoad
    {
        get
        {
            return m_delayBeforeLevelLoad;
        }
    }

    public int CategoryCount
    {
        get
        {
            return m_configurationArray.Length;
        }
    }

    /// <summary>
    /// Kept across scene loads so the delayed-load coroutine and the post-load countdown keep
    /// running past the scene change.
    /// </summary>
    public void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (m_levelLoadCountdown > 0f)
        {
            m_levelLoadCountdown -= Time.deltaTime;
            // On the frame the countdown crosses zero it is clamped and the event fires once; e.g.
            // 0.05 left and a 0.1 s frame gives -0.05, which is set to 0.
            if (m_levelLoadCountdown <= 0f)
            {
                m_levelLoadCountdown = 0f;
                if (OnFinishedAnimating != null)
                {
                    OnFinishedAnimating();
                }
            }
        }
    }

    public Configuration GetConfiguration(int index)
    {
        // Returns null before any indexing when the category is the invalid marker or no
        // configuration has been applied yet.
        if (index == kInvalidCategory || m_configurationArray == null)
        {
            return null;
        }
        GameUtils.EditorAssert((index >= 0 && index < m_configurationArray.Length),
                               "index of " + index + " is invalid");
        // An index past the end also gets null here instead of an array exception.
        if (index >= m_configurationArray.Length)
        {
            return null;
        }

        return m_configurationArray[index];
    }

    public void ApplyConfiguration(Configuration[] configuration)
    {
        // Array.Clone copies the array but not the Configuration objects, so replacing slots in
        // the caller's array later has no effect here, while the elements are still shared
        // instances.
        m_configurationArray = configuration.Clone() as Configuration[];
        m_delayBeforeLevelLoad = 0f;
        // The delay is the largest ScaleDelay + ScaleDuration over all entries; e.g. (0.2 + 0.5)
        // and (0.1 + 0.3) give 0.7, and an empty array leaves 0.
        foreach (Configuration config in configuration)
        {
            float aggregateConfig = config.ScaleDelay + config.ScaleDuration;
            m_delayBeforeLevelLoad = Mathf.Max(m_delayBeforeLevelLoad, aggregateConfig);
        }
    }

    public void LoadLevel(string levelName)
    {
        StartCoroutine(LoadLevelAfterDelay(levelName));
    }

    public void LoadLevelAdditive(string levelName)
    {
        Application.LoadLevelAdditive(levelName);
        // Starts the post-load window right away; additive loads get no pre-load delay and no
        // OnLevelChanging.
        m_levelLoadCountdown = DelayBeforeLevelLoad;
    }

    private IEnumerator LoadLevelAfterDelay(string levelName)
    {
        if (OnLevelChanging != null)
        {
            // Listeners are told before the wait, so they have the whole delay to react before the
            // scene changes.
            OnLevelChanging(levelName);
        }
        yield return new WaitForSeconds(m_delayBeforeLevelLoad);
        Application.LoadLevel(levelName);
    }

    private void OnLevelWasLoaded(int level)
    {
        // Unity calls this after a scene load; the post-load countdown gets the same length as the
        // pre-load delay.
        m_levelLoadCountdown = DelayBeforeLevelLoad;
    }
}
