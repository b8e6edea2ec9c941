/*
 * Colors a Colorizable by checked state. Checked and active gives the app's drive color, or the
 * palette's active color when m_useBallColorAsActive is off; anything else gives the palette's
 * inactive color. Setting IsChecked, palette updates and activation changes all repaint.
 */
using UnityEngine;

[RequireComponent(typeof (Colorizable))]
public class PaletteCheckbox : PaletteElementBase
{
    private Colorizable m_colorizable;

    [SerializeField]
    private bool m_isChecked;

    [SerializeField]
    private bool m_useBallColorAsActive = true;

    public bool IsChecked
    {
        get { return m_isChecked; }
        set
        {
            m_isChecked = value;
            UpdateColor(ElementPalette, IsActivated, m_isChecked);
        }
    }

	public override void Awake()
	{
		base.Awake();

		m_colorizable = GetComponent<Colorizable>();
	}

    public override void Start()
    {
        // Does not call base.Start; the palette is still resolved through the lazy ElementPalette
        // getter on first use.
        UpdateColor(ElementPalette, IsActivated, IsChecked);
    }

    protected override void SetElementPalette(PaletteManager.ElementPalette elementPalette)
    {
        UpdateColor(elementPalette, IsActivated, IsChecked);
    }

    protected override void ActiveChanged( bool active )
    {
        UpdateColor(ElementPalette, active, IsChecked);
    }

    private void UpdateColor(PaletteManager.ElementPalette palette, bool active, bool isChecked)
    {
        if (m_colorizable != null)
        {
            m_colorizable.SetColor(ComputeCurrentColor(palette, active, isChecked));
        }
    }

	public override Color GetCurrentColor()
	{
		return ComputeCurrentColor(ElementPalette, IsActivated, IsChecked);
	}

	private Color ComputeCurrentColor(PaletteManager.ElementPalette palette, bool active, bool isChecked)
	{
        if (active && IsChecked)
        {
            if (m_useBallColorAsActive)
            {
                // Reads the live drive color from the app each time the color is computed.
                Color highlightColor = SingletonBehaviour<SpheroApp>.Instance.DriveControl.Color.ToColor();
                // Rebuilt from r, g and b only, which sets alpha to 1.
                Color brightHighlightColor = new Color(highlightColor.r, highlightColor.g, highlightColor.b);

                return brightHighlightColor;
            }

		    return palette.ActiveColor;
        }
		return palette.InactiveColor;
	}
}
