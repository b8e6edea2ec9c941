/*
 * Colors a Colorizable from the element palette according to a PaletteButton's state: whether this
 * element is activated, and whether the button is enabled, pressed, or toggled through a
 * UIToggleButton on the button. The button comes from the inspector or is found among the parents.
 * Assigning Button moves the OnPressed and toggle listeners to the new button and repaints. An
 * ActiveFollowsTarget condition ties this element's activation to the button's. Drive color
 * changes from the app also repaint, unless ShouldUpdateOnColorChange has been turned off, as
 * NotifyWidget does while flashing.
 */
using System;
using UnityEngine;

[RequireComponent(typeof (Colorizable))]
public class PaletteButtonSubElement : PaletteElementBase
{
    private Colorizable m_colorizable;

    // We need to track the state of the collider (the Button class) so we can choose
    // how to change colors on update.
    [SerializeField]
    private PaletteButton m_button;

    private IColorChanger m_colorChanger;

    private UIToggleButton m_toggle;

    /// <summary>
    /// Gates only HandleColorHasChanged; palette, press, toggle and activation changes still
    /// repaint.
    /// </summary>
    private bool m_shouldUpdateOnColorChange = true;

    [SerializeField]
    private bool m_useBallColorAsActive;

    /// <summary>
    /// Lightness given to the highlight color when m_useBallColorAsActive is set.
    /// </summary>
    [SerializeField]
    private float m_ballColorLightness = 0.5f;

    /// <summary>
    /// Exchanges which palette color is used for the active and inactive states; the pressed color
    /// is unaffected.
    /// </summary>
    [SerializeField]
    private bool m_swapActive;

    public bool ShouldUpdateOnColorChange
    {
        get
        {
            return m_shouldUpdateOnColorChange;
        }
        set
        {
            m_shouldUpdateOnColorChange = value;
        }
    }

    public bool UseBallColorAsActive
    {
        set { m_useBallColorAsActive = value; }
        get { return m_useBallColorAsActive; }
    }

    public float BallColorLightness
    {
        set { m_ballColorLightness = value; }
        get { return m_ballColorLightness; }
    }

    public PaletteButton Button
    {
        get { return m_button; }
        set
        {
            // Listeners come off the old button and toggle before the fields are overwritten,
            // while the old references still exist. Setting null only unsubscribes and repaints,
            // which yields the inactive color because ButtonIsEnabled is then false.
            UnregisterButtonListeners();
            m_button = value;

            m_toggle = m_button != null ? m_button.GetComponent<UIToggleButton>() : null;
            UpdateColor(ElementPalette, IsActivated, Pressed, Toggled, ButtonIsEnabled);
            RegisterButtonListeners();
        }
    }

    private void RegisterEventHandlers()
    {
        if (m_colorChanger != null)
        {
            m_colorChanger.ColorHasChanged += HandleColorHasChanged;
        }
    }

    void HandleColorHasChanged( object sender, ColorComittedEventArgs e )
    {
        if ( m_shouldUpdateOnColorChange )
        {
            UpdateColor(ElementPalette, IsActivated, Pressed, Toggled, ButtonIsEnabled);
        }
    }

    public bool ButtonIsEnabled
    {
        get
        {
            return Button != null && Button.IsEnabled;
        }
    }

    public bool Pressed
    {
        get
        {
            return Button != null && Button.Pressed;
        }
    }

    public bool Toggled
    {
        get
        {
            return m_toggle != null && m_toggle.IsToggled;
        }
    }

	public override void Awake()
	{
		base.Awake();

		m_colorizable = GetComponent<Colorizable>();
		GameUtils.EditorAssert(m_colorizable != null, "Cannot find Colorizable");

        var app = SingletonBehaviour<SpheroApp>.Instance;
        
        if ( app != null )
        {
            // The app's DriveControl is the drive color source; without the app no subscription is
            // made.
            m_colorChanger = app.DriveControl;
            RegisterEventHandlers();
        }

        // Called again in Start: this call may only find the button, and the second call then
        // picks up its toggle.
        FindButton();
	}

    private class ActiveFollowsTarget : IActivatedCondition
    {
        private bool m_active;

        /// <summary>
        /// With a null target the condition stays inactive; otherwise its state follows the
        /// button's OnActiveChanged events.
        /// </summary>
        public ActiveFollowsTarget(PaletteButton target)
        {
            if (target != null)
            {
                target.OnActiveChanged += HandleTargetActiveChanged;
                // Raised from the constructor before any listener can attach, so in effect this
                // only stores the initial state.
                SetActive(target.IsActivated);
            }
        }

        public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

        private void SetActive(bool isActivated)
        {
            m_active = isActivated;
            if (OnActiveChanged != null)
            {
                OnActiveChanged(this, new ActiveConditionChangedEvent(isActivated));
            }
        }

        public bool Active()
        {
            return m_active;
        }

        public string Name
        {
            get { return "ActiveFollowsTarget"; }
        }

        private void HandleTargetActiveChanged(bool active)
        {
            SetActive(active);
        }
    }

    // Error Correcting Code to find a button for another element
    private void FindButton()
    {
        // A parent search returns early and leaves m_toggle for a later call; a serialized button
        // skips the search and only fills in a missing toggle.
        if ( m_button == null )
        {
            m_button = NGUITools.FindInParents<PaletteButton>( gameObject );
            return;
        }

        if ( m_toggle == null )
        {
            m_toggle = m_button.GetComponent<UIToggleButton>();
        }
    }

    public override void Start()
    {
        FindButton();

        base.Start();

        GameUtils.EditorAssert(Button != null, "Button " + name + " has not yet been set!");

        // Added after base.Start so the button found above is followed; with no button this
        // condition reports inactive.
        AddActiveCondition(new ActiveFollowsTarget(m_button));

        Button = m_button;    // does UpdateColor( ElementPalette, IsActivated, Pressed, Toggled, ButtonIsEnabled, false );

	    UpdateColor(ElementPalette, IsActivated, Pressed, Toggled, ButtonIsEnabled);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Going through the setter removes the listeners on the button and toggle.
        Button = null;

        if (m_colorChanger != null)
        {
            m_colorChanger.ColorHasChanged -= HandleColorHasChanged;
        }
    }

    private void UnregisterButtonListeners()
    {
        if (m_button != null)
        {
            m_button.OnPressed -= OnPress;
        }

        if (m_toggle != null)
        {
            m_toggle.OnStateChange -= OnToggleStateChanged;
        }
    }

    private void RegisterButtonListeners()
    {
        if (m_button != null)
        {
            m_button.OnPressed += OnPress;
        }

        if (m_toggle != null)
        {
            m_toggle.OnStateChange += OnToggleStateChanged;
        }
    }
   
    /// <summary>
    /// immediate is passed through to Colorizable.SetColor; only the press handler sets it to true.
    /// </summary>
    private void UpdateColor(PaletteManager.ElementPalette elementPalette, bool isActive, bool pressed, bool isToggled, bool isEnabled, bool immediate = false)
    {
        if (m_colorizable != null)
        {
            m_colorizable.SetColor(ComputeCurrentColor(elementPalette, isActive, pressed, isToggled,isEnabled), immediate);
        }
    }

	public override Color GetCurrentColor()
	{
        return ComputeCurrentColor(ElementPalette, IsActivated, Pressed, Toggled, ButtonIsEnabled);
	}

	/// <summary>
	/// Precedence: no palette gives magenta. When active and enabled, pressed or toggled gives
	/// PressedColor, then the lightness-adjusted highlight if m_useBallColorAsActive is set, else
	/// ActiveColor. Otherwise the result is InactiveColor. m_swapActive exchanges the last two; for
	/// example, active, enabled and unpressed with m_swapActive set returns InactiveColor.
	/// </summary>
	private Color ComputeCurrentColor(PaletteManager.ElementPalette elementPalette, bool isActive, bool pressed, bool isToggled, bool isEnabled)
	{
		if (elementPalette != null)
		{
			if (isActive && isEnabled)
			{
                if (pressed || isToggled)
				{
					return elementPalette.PressedColor;
				}

                if (m_useBallColorAsActive)
                {
                    HSLColor hslHighlight = new HSLColor(PaletteManager.HighlightColor);
                    hslHighlight.Lightness = m_ballColorLightness;

                    return hslHighlight.ToColor();
                }

				return m_swapActive ? elementPalette.InactiveColor : elementPalette.ActiveColor;
			}
            return m_swapActive ? elementPalette.ActiveColor : elementPalette.InactiveColor;
		}
		return Color.magenta;
	}

    protected override void SetElementPalette(PaletteManager.ElementPalette elementPalette)
    {
        // Uses the palette passed in rather than reading the ElementPalette property.
        var isEnabled = m_button != null && m_button.IsEnabled;
        UpdateColor(elementPalette, IsActivated, Pressed, Toggled, isEnabled);
    }

    protected override void ActiveChanged(bool activated)
    {
        // Before a button is assigned, activation changes do not repaint.
        if (m_button != null)
        {
            UpdateColor(ElementPalette, activated, Pressed, Toggled, m_button.IsEnabled);
        }
    }

    void OnPress(bool pressed)
    {
        // Passes immediate=true so the press shows at once. m_button is non-null here because this
        // handler is only registered on it.
        UpdateColor(ElementPalette, IsActivated, pressed, Toggled, m_button.IsEnabled, true);
    }

    void OnToggleStateChanged(bool toggled)
    {
        UpdateColor(ElementPalette, IsActivated, Pressed, toggled, ButtonIsEnabled);
    }
}
