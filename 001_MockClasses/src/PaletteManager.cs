using System;
using UnityEngine;

/// <summary>
/// Holds the UI palette of each element type for the active colour scheme, and the highlight
/// colour, which is the ball's colour. Kept across scenes so palettes set by the persistent
/// ColorSchemeConfigurator stay in force.
/// </summary>
public class PaletteManager : LazySingletonBehaviour<PaletteManager>
{
    [Serializable]
    public class ElementPalette
    {
        public Color ActiveColor;
        public Color InactiveColor;
        public Color PressedColor;
    }

    /// <summary>
    /// The role of an element in a colour scheme. Scenes store it as an int, so new types go just
    /// before Count. Empty means no palette.
    /// </summary>
    public enum ElementPaletteTypes
    {
        Empty,
        Background,
        Button,
        Icon,
        Text,
        Count,
    }

    public delegate void HighlightColorChangedListener(Color newColor);
    public event HighlightColorChangedListener OnHighlightColorChanged;

    public delegate void ElementPaletteUpdatedListener(ElementPaletteTypes type);
    public event ElementPaletteUpdatedListener OnElementPaletteUpdated;

    private readonly ElementPalette[] m_palettes = new ElementPalette[(int)ElementPaletteTypes.Count];
    private Color m_highlightColor = SettingsControl.kDefaultColor.ToColor();
    private DriveControl m_driveControl;

    public Color HighlightColor
    {
        get { return m_highlightColor; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        FollowBallColor();
    }

    /// <summary>
    /// The app may come up after the first element asked for the palette, so the ball colour is
    /// looked for until DriveControl is found.
    /// </summary>
    private void Update()
    {
        if (m_driveControl == null)
        {
            FollowBallColor();
        }
    }

    public override void OnDestroy()
    {
        if (m_driveControl != null)
        {
            m_driveControl.ColorHasChanged -= HandleColorHasChanged;
        }
        base.OnDestroy();
    }

    public ElementPalette GetElementPalette(ElementPaletteTypes type)
    {
        return m_palettes[(int)type];
    }

    public void SetElementPalette(ElementPaletteTypes type, ElementPalette palette)
    {
        m_palettes[(int)type] = palette;
        if (OnElementPaletteUpdated != null)
        {
            OnElementPaletteUpdated(type);
        }
    }

    private void FollowBallColor()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app == null || app.DriveControl == null)
        {
            return;
        }
        m_driveControl = app.DriveControl;
        m_driveControl.ColorHasChanged += HandleColorHasChanged;
        SetHighlightColor(m_driveControl.Color.ToColor());
    }

    private void HandleColorHasChanged(object sender, ColorComittedEventArgs e)
    {
        SetHighlightColor(e.NewColor);
    }

    private void SetHighlightColor(Color color)
    {
        m_highlightColor = color;
        if (OnHighlightColorChanged != null)
        {
            OnHighlightColorChanged(color);
        }
    }
}
