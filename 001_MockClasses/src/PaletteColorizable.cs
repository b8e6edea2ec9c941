/*
 * Colors a Colorizable from the element palette by activation. When m_useBallColorAsActive is set
 * and the element is active, it uses the PaletteManager highlight color at m_ballColorLightness
 * instead. Activation is also gated by a tutorial-time condition added in Awake. It repaints on
 * activation changes, on palette updates, and on each color change from the app's DriveControl,
 * which it subscribes to in Start and unsubscribes from in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof (Colorizable))]
public class PaletteColorizable : PaletteElementBase
{
    private Colorizable m_colorizable;

    [SerializeField]
    private bool m_useBallColorAsActive;

    private IColorChanger m_colorChanger;

    [SerializeField]
    private float m_ballColorLightness = 0.5f;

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

    public override void Awake()
    {
        base.Awake();
        m_colorizable = GetComponent<Colorizable>();
        AddActiveCondition(GameUtils.GetOrCreateComponent<DisableElementDuringTutorials>(gameObject));
    }

    public override void Start()
    {
        base.Start();

        var app = SingletonBehaviour<SpheroApp>.Instance;
        
        if ( app != null )
        {
            m_colorChanger = app.DriveControl;
            RegisterEventHandlers();
        }

        UpdateColor(ElementPalette, IsActivated);
    }

    private void RegisterEventHandlers()
    {
        if (m_colorChanger != null)
        {
            m_colorChanger.ColorHasChanged += HandleColorHasChanged;
        }
    }

    /// <summary>
    /// Ignores the event arguments; the highlight color is read from the PaletteManager when the
    /// color is computed.
    /// </summary>
    void HandleColorHasChanged( object sender, ColorComittedEventArgs e )
    {
        UpdateColor(ElementPalette, IsActivated);
    }

    protected override void ActiveChanged(bool activated)
    {
        UpdateColor(ElementPalette, activated);
    }

    protected override void SetElementPalette(PaletteManager.ElementPalette elementPalette)
	{
        UpdateColor(elementPalette, IsActivated);
	}

    private void UpdateColor(PaletteManager.ElementPalette elementPalette, bool active)
    {
		if (m_colorizable == null) { return; }
        m_colorizable.SetColor(ComputeCurrentColor(elementPalette, active));
    }

	public override Color GetCurrentColor()
	{
		return ComputeCurrentColor(ElementPalette, IsActivated);
	}

	/// <summary>
	/// The highlight takes precedence and works without a palette. For example, active with
	/// m_useBallColorAsActive on and no palette still returns the highlight, while inactive with no
	/// palette returns magenta.
	/// </summary>
	private Color ComputeCurrentColor(PaletteManager.ElementPalette elementPalette, bool active)
	{
        if ( m_useBallColorAsActive && active )
        {
            // Only the lightness is replaced, so the highlight keeps its hue and saturation.
            HSLColor hslHighlight = new HSLColor(PaletteManager.HighlightColor);
            hslHighlight.Lightness = m_ballColorLightness;

            return hslHighlight.ToColor();
        }

		if (elementPalette != null)
		{
			return active ? elementPalette.ActiveColor : elementPalette.InactiveColor;
		}
		return Color.magenta;
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (m_colorChanger != null)
        {
            m_colorChanger.ColorHasChanged -= HandleColorHasChanged;
        }
    }
}
