/*
 * Flashes a palette element toward a highlight color as a repeating notification, optionally with
 * a sound. StartNotification launches the WaitForNextFlash coroutine, which waits for the element
 * to be activated and then calls StartTween. Each tween's finish handler either starts the next
 * flash or, after kFlashCounts flashes, restarts the coroutine with kDelayUntilLoop as its delay.
 * While running, it turns off the same object's PaletteButtonSubElement color updates so they do
 * not overwrite the flash; EndNotification restores them along with the element's normal color.
 * Highlight color changes from the PaletteManager retarget the tween in flight.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Colorizable), typeof (PaletteElementBase))]
public class NotifyWidget : MonoBehaviour
{
    /// <summary>
    /// Both events take no arguments: NotificationHasStarted is raised once per StartNotification,
    /// and NotificationPing at the start of every flash.
    /// </summary>
    public delegate void NotificationDelegate();
    public event NotificationDelegate NotificationHasStarted;
    public event NotificationDelegate NotificationPing;

    /// <summary>
    /// Tween returned by the latest StartTween, kept so EndNotification can stop it and highlight
    /// color changes can retarget it.
    /// </summary>
    private TweenColor m_tween;
    private Colorizable m_colorizable;
    private PaletteElementBase m_elementBase;
    private PaletteManager m_paletteManager;

    private const int kFlashCounts = 2;             // how many times do we flash around?
    private const float kFlashDuration = 0.25f;     // In seconds. 1.0f = 1 second
    private const float kDelayUntilLoop = 0.875f;   // In seconds. Seems like 7/8 of a second.
    /// <summary>
    /// Flashes finished in the current burst; reset to 0 when it reaches kFlashCounts and in
    /// EndNotification.
    /// </summary>
    private int m_currentFlashes;
    private bool m_running;

    /// <summary>
    /// The coroutine is started and stopped by this name, and Unity's StopCoroutine(string) only
    /// stops coroutines started with the string overload, so both calls must keep using it.
    /// </summary>
    private const string kWaitForNextFlashCoroutine = "WaitForNextFlash";

    public bool IsRunning
    {
        get
        {
            return m_running;
        }
    }

    [SerializeField]
    private AudioClip NotificationSound;

    private SoundPlayer SoundPlayer { get; set; }

    private void Awake()
    {
        m_paletteManager = LazySingletonBehaviour<PaletteManager>.Instance;
        GameUtils.EditorAssert(m_paletteManager != null, "Cannot find PaletteManager");

        m_colorizable = GetComponent<Colorizable>();
        GameUtils.EditorAssert(m_colorizable != null, "Cannot find Colorizable");

        m_elementBase = GetComponent<PaletteElementBase>();
        GameUtils.EditorAssert(m_elementBase != null, "Cannot find PaletteElementBase");

        // Optional, so it may be null; every use checks for that.
        m_pbsubelement = GetComponent<PaletteButtonSubElement>();
    }

    private void Start()
    {
        RegisterEventHandlers();

        var app = SingletonBehaviour<SpheroApp>.Instance;

        // Without the app instance SoundPlayer stays null, and flashes then run silently.
        if (app != null)
        {
            SoundPlayer = app.SoundPlayer;
        }
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

	public void StartNotification()
	{
        // Restarting first tears down the current cycle, so the old loop stops and the flash count
        // starts again from zero.
        if (m_running)
        {
            EndNotification();
        }

        // Suppresses the sub-element's repaint on drive color changes, which would otherwise snap
        // the color back in the middle of a flash.
        if (m_pbsubelement != null)
        {
            m_pbsubelement.ShouldUpdateOnColorChange = false;
        }

        // A delay of 0 starts the first flash as soon as the element is activated, and also lets
        // WaitForNextFlash pass its repeat check.
        StartCoroutine(kWaitForNextFlashCoroutine, 0.00f);
        m_running = true;

        if (NotificationHasStarted != null)
        {
            NotificationHasStarted();
        }
	}

    public void EndNotification()
    {
        // Finish the last tween.
        if (m_tween != null && m_tween.tweenFactor < 1.00f)
        {
            m_tween.enabled = false;
        }

        StopCoroutine(kWaitForNextFlashCoroutine);

        // Update the color immediately.
        if (m_colorizable != null)
        {
            m_colorizable.SetColor(m_elementBase.GetCurrentColor());
        }

        m_currentFlashes = 0;
        m_running = false;

        if ( m_pbsubelement != null )
        {
            m_pbsubelement.ShouldUpdateOnColorChange = true;
        }
    }

    private void StartTween()
    {
        // Target color precedence: the manager's highlight color, replaced by
        // m_customHighlightColor when palette colors are off, and both replaced by the chosen
        // palette type's active color when that type is neither Empty nor Count.
        var toColor = m_paletteManager.HighlightColor;

        if ( !m_usesPalleteManagerColor )
        {
            toColor = m_customHighlightColor;
        }

        if ( m_highlightUsingPaletteTypeActive != PaletteManager.ElementPaletteTypes.Empty && 
             m_highlightUsingPaletteTypeActive != PaletteManager.ElementPaletteTypes.Count )
        {
            toColor = m_paletteManager.GetElementPalette( m_highlightUsingPaletteTypeActive ).ActiveColor;
        }

        // Each flash tweens toward the target over kFlashDuration, after which OnTweenFinished
        // sets the element's own current color back.
        m_tween = TweenColor.Begin(gameObject, kFlashDuration, toColor);
        // Registered as one-shot, so the handler is removed after it fires once and each flash
        // adds its own.
        EventDelegate.Add(m_tween.onFinished, OnTweenFinished, true);

        if (NotificationPing != null)
        {
            NotificationPing();
        }
    }

    /// <summary>
    /// Example with kFlashCounts 2: the first finish makes the count 1 and starts a second flash;
    /// the second makes it 2, resets it to 0 and schedules the coroutine with kDelayUntilLoop. Each
    /// cycle is therefore two 0.25 s flashes followed by a 0.875 s wait.
    /// </summary>
    private void OnTweenFinished()
    {
        if (m_colorizable != null)
        {
            m_colorizable.SetColor(m_elementBase.GetCurrentColor());
        }

        ++m_currentFlashes;
        if (m_currentFlashes >= kFlashCounts)
        {
            m_currentFlashes = 0;

            // Loop.
            StartCoroutine(kWaitForNextFlashCoroutine, kDelayUntilLoop);
        }
        else
        {
            StartTween();
        }
    }

    private void RegisterEventHandlers()
    {
        if (m_paletteManager != null)
        {
            m_paletteManager.OnHighlightColorChanged += OnHighlightColorChanged;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_paletteManager != null)
        {
            m_paletteManager.OnHighlightColorChanged -= OnHighlightColorChanged;
        }
    }

    private void OnHighlightColorChanged(Color newColor)
    {
        // Only follows the manager's highlight when that is the tween source; a custom color is
        // left alone.
        if ( !m_usesPalleteManagerColor )
        { 
            return;
        }

        if ( m_tween != null )
        {
            // Retargets the running tween and resamples it at its current progress, so the flash
            // shifts color in place rather than restarting.
            m_tween.to = newColor;
            m_tween.Sample( m_tween.tweenFactor, false );
        }
    }

    /// <summary>
    /// Runs once per cycle. After the delay it ends the notification if the element base is gone;
    /// otherwise it waits frame by frame until the element is activated before flashing.
    /// </summary>
    private IEnumerator WaitForNextFlash(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (!m_elementBase)
        {
            EndNotification();
            yield break;
        }
        else
        {
            while (!m_elementBase.IsActivated)
            {
                yield return null;
            }

            // The first call (delay 0) always flashes. A looping call flashes again only when
            // m_s1repeat is set or the app's device model number is above 2; otherwise the
            // notification ends after its first burst.
            if ( m_s1repeat || delay <= 0.0f || SingletonBehaviour<SpheroApp>.Instance.Sphero.ConfigurationControl.Version.ModelNumber > 2 )
            {
                StartTween();

                // Sound plays once per burst, on the burst's first flash, with the serialized
                // volume and pitch.
                if (NotificationSound != null && SoundPlayer != null )
                {
                    SoundPlayer.PlaySound( NotificationSound, m_volume, m_pitch );
                }
            }
            else
            {
                EndNotification();
            }
        }
    }

    // Palette work here
    [SerializeField]
    bool m_usesPalleteManagerColor = true;

    [SerializeField]
    UnityEngine.Color m_customHighlightColor = new UnityEngine.Color( 1.0f, 1.0f, 1.0f );

    [SerializeField ]
    PaletteManager.ElementPaletteTypes m_highlightUsingPaletteTypeActive = PaletteManager.ElementPaletteTypes.Empty;

    [SerializeField]
    float m_volume = 1.0F;

    [SerializeField]
    float m_pitch = 1.0F;

    private PaletteButtonSubElement m_pbsubelement;

    /// <summary>
    /// When false, repeating in WaitForNextFlash depends on the model number check alone.
    /// </summary>
    [SerializeField]
    private bool m_s1repeat = true;
}
