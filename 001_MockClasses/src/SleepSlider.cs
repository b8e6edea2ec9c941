/*
 * Works as a slide-to-sleep control. A released thumb between the ends falls back toward 0 under a
 * constant acceleration, and releasing it at 1 sleeps the connection. While the slider moves, an
 * overlay is tinted from its palette color toward black. ToggleDisplay fades every child
 * TweenAlpha in or out and reports the fade as busy until it ends.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SleepSlider : MonoBehaviour 
{
    private const uint SleepSceneLogFilter = 16;

    /// <summary>
    /// This is in slider units per second squared. For example, released at rest from 0.5 with
    /// -0.5, the position is 0.5 − 0.25·t², so it reaches 0 after about 1.41 seconds.
    /// </summary>
    [SerializeField]
    float m_acceleration = -0.5f;

    [SerializeField]
    float m_fadeDuration = 1.0f;

    [SerializeField]
    AudioClip m_confirmSound = null;
    
    [SerializeField]
    UITexture m_overlayTexture = null;

    PaletteElementBase m_overlayPalette = null;

    float m_overlayAlpha;

    /// <summary>
    /// This holds whether the elements were last played forward. It flips only after a fade's wait
    /// ends.
    /// </summary>
    bool m_isEnabled = false;
    bool m_isFading = false;
	float m_velocity;
	UISlider m_slider = null;
    bool m_pressed = false;
	UIEventListener m_thumbListener = null;
	ConnectionControl m_connection;

    TweenAlpha[] m_displayElements;

    AnalyticsControl m_analyticsControl;
    
    private void Awake()
    {
        m_slider = GetComponent<UISlider>();
        // Awake needs the overlay texture assigned and carrying a PaletteElementBase.
        m_overlayPalette = m_overlayTexture.GetComponent<PaletteElementBase>();
        m_displayElements = gameObject.GetComponentsInChildren<TweenAlpha>();
        
        GameUtils.EditorAssert(m_slider != null, "Slider not found");

        // Tween durations are set equal to the fade duration, which FadeCoroutine then waits on.
        foreach (TweenAlpha element in m_displayElements)
        {
            element.duration = m_fadeDuration;
        }
    }

	// Use this for initialization
	private void Start()
	{
        // The tint keeps the alpha the overlay's fade tween ends at.
        m_overlayAlpha = m_overlayTexture.GetComponent<TweenAlpha>().to;

		// Thumb presses and drags are routed here, so releasing the thumb reaches OnPress and
		// dragging updates the tint.
		m_thumbListener = UIEventListener.Get(m_slider.thumb.gameObject);
		if( m_thumbListener != null )
        {
			m_thumbListener.onPress += OnPressThumb;
            m_thumbListener.onDrag += OnDragThumb;
        }

        SpheroApp spheroApp = SpheroApp.Instance;
        GameUtils.EditorAssert(spheroApp != null, "Couldn't find SpheroApp");

        m_connection = spheroApp.ConnectionControl;
        m_analyticsControl = spheroApp.AnalyticsControl;
		
        GameUtils.EditorAssert(m_connection != null, "Couldn't find the connection control :-/");
	}

    void OnDestroy()
    {
        if (m_thumbListener != null)
        {
            m_thumbListener.onPress -= OnPressThumb;
            m_thumbListener.onDrag -= OnDragThumb;
        }
    }

    void FixedUpdate()
    {      
        if (m_pressed == false)
        {
			float position = m_slider.sliderValue;
			
			// Exactly 0 or 1 is left alone, so a thumb released at the top stays there. Velocity
			// builds up across steps and is reset on release and on reaching 0.
			if(position > 0 && position < 1)
			{
				m_velocity += m_acceleration * Time.fixedDeltaTime;
				position = m_slider.sliderValue + m_velocity * Time.fixedDeltaTime;
				// The tint uses the slider value from before this step's move.
				UpdateOverlayColor();
	
				// With a negative acceleration the position only falls, so only the lower end is
				// clamped.
				if(position <= 0) 
				{
					position = 0;
					m_velocity = 0.0f;
				}

				m_slider.sliderValue = position;
			}
        }
    }

    void OnPress(bool pressed)
    {
        // Pressing stops the fall-back motion, because FixedUpdate moves the slider only while
        // this is false.
        m_pressed = pressed;
        
        if (m_pressed == false)
        {
			m_velocity = 0.0f;
			
			// Only a release at the very top triggers sleep. Any lower release lets the slider
			// fall back.
			if(m_slider.sliderValue >= 1.0f)
			{
                DebugLogManager.LogInfo("About to sleep connection: " + m_connection, 
                                        SleepSceneLogFilter);
                
                // Play confim sound if we can
                if (m_confirmSound != null)
                {
                    NGUITools.PlaySound(m_confirmSound);
                }
                
				// Removing the thumb handler stops later thumb releases from calling Sleep again.
				m_thumbListener.onPress -= OnPressThumb;
				
				m_connection.Sleep();
                m_analyticsControl.Log( "SleepSliderUsed" );
            }
        }
    }
    
    private void UpdateOverlayColor()
    {    
        Color colorFrom = m_overlayPalette.GetCurrentColor();
        Color colorTo = Color.black;

        colorFrom.a = m_overlayAlpha;
        colorTo.a = m_overlayAlpha;
            
        // For example, value 0 gives the palette color, 1 gives black, and 0.5 the midpoint, all
        // at the overlay alpha.
        m_overlayTexture.color = Color.Lerp(colorFrom, colorTo, m_slider.value);
    }

    void OnPressThumb(GameObject go, bool pressed)
    {
        OnPress(pressed);
    }

    void OnDragThumb(GameObject go, Vector2 vector)
    {
        UpdateOverlayColor();
    }

    public void ToggleDisplay()
    {
        StartCoroutine(FadeCoroutine());
    }

    System.Collections.IEnumerator FadeCoroutine()
    {
        m_isFading = true;

        foreach (TweenAlpha element in m_displayElements)
        {
            if (!m_isEnabled)
            {
                element.PlayForward();
            }
            else
            {
                element.PlayReverse();
            }
        }

        // ButtonToggleSleepSlider ignores clicks while m_isFading is true, so a new fade cannot
        // start during this wait.
        yield return new WaitForSeconds(m_fadeDuration + 0.1f); // Add small delay to ensure tween is completed

        m_isFading = false;
        m_isEnabled = !m_isEnabled;
    }

    public bool GetFadeState()
    {
        return m_isFading;
    }
}
