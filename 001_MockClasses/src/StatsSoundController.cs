/*
 * Plays sounds driven by an animation. Awake adds a StatsUIAnimationEventRepeater to this object
 * and subscribes to its intro, idle, boing and exit events, and the handlers turn these into
 * one-shot clips and a looping gear sound. The sound player comes from the SpheroApp singleton; if
 * none exists, every handler except the exit one does nothing.
 */
using UnityEngine;

public class StatsSoundController : MonoBehaviour
{
    // Inspector
    [SerializeField]
    private AudioClip m_IntroAudio;
    [SerializeField]
    private AudioClip m_gearLoopAudio;
    [SerializeField]
    private AudioClip m_boingAudio;

    // Callback signatures
    public delegate void IntroBeganDelegate();
    public delegate void IdleBeganDelegate();
    public delegate void BoingDelegate();
    public delegate void ExitBeganDelegate();

    // Internal Fields
    private SoundPlayer m_soundPlayer;
    private StatsUIAnimationEventRepeater m_repeater;
    /// <summary>
    /// Stops a second gear loop from starting when the idle event fires again before an exit.
    /// </summary>
    private bool m_loopIsPlaying;
    private AudioSource m_loopSource;

    private void Awake()
    {
        if (SingletonBehaviour<SpheroApp>.Instance != null)
        {
            m_soundPlayer = SingletonBehaviour<SpheroApp>.Instance.SoundPlayer;
        }
        m_repeater = gameObject.AddComponent<StatsUIAnimationEventRepeater>();
        m_repeater.OnIntroBegan += HandleOnIntroBegan;
        m_repeater.OnIdleBegan += HandleOnIdleBegan;
        m_repeater.OnBoing += HandleOnBoing;
        m_repeater.OnExitBegan += HandleOnExitBegan;
    }




    private void OnDestroy()
    {
        if (m_repeater != null)
        {
            m_repeater.OnIntroBegan -= HandleOnIntroBegan;
            m_repeater.OnIdleBegan -= HandleOnIdleBegan;
            m_repeater.OnBoing -= HandleOnBoing;
            m_repeater.OnExitBegan -= HandleOnExitBegan;
        }
    }

    private void HandleOnExitBegan()
    {
        m_loopIsPlaying = false;
        if (m_loopSource != null)
        {
            DebugLogManager.Log("StatsSoundController+ExitBegan:");
            // Only the AudioSource component that holds the loop is destroyed. Clearing the flag
            // above lets the next idle event start a fresh loop.
            Destroy(m_loopSource);
        }
    }

    private void HandleOnBoing()
    {
        if (m_soundPlayer != null)
        {
            m_soundPlayer.PlaySoundNewSource(m_boingAudio);
        }
    }

    private void HandleOnIdleBegan()
    {
        if (m_soundPlayer != null)
        {
            // The boing clip plays on every idle event, even when the loop is already running.
            m_soundPlayer.PlaySoundNewSource(m_boingAudio);

            if (!m_loopIsPlaying)
            {
                // The returned source is kept so that the exit handler can remove it.
                m_loopSource = m_soundPlayer.PlaySoundNewSource(m_gearLoopAudio, 1, 1, true);
                m_loopIsPlaying = true;
            }
        }
    }

    private void HandleOnIntroBegan()
    {
        if (m_soundPlayer != null)
        {
            m_soundPlayer.PlaySoundNewSource(m_IntroAudio);
        }
    }
}
