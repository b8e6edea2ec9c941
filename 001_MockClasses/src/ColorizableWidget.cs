using UnityEngine;

/// <summary>
/// Allows UIWidget colors to be adjusted at runtime.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class ColorizableWidget : Colorizable
{
    private Color m_color;
    private UIWidget m_widget;

    /// <summary>
    /// Color gets and modifies m_color, rather than exposing unity's color
    /// mechanism, in order to preserve alpha provided by the UIWidget's
    /// value
    /// </summary>
    protected override Color Color
    {
        get
        {
            return m_color;
        }
        set
        {
            // Only RGB is copied, so callers never change the widget's alpha through SetColor.
            m_color.r = value.r;
            m_color.g = value.g;
            m_color.b = value.b;

            if (m_widget != null)
            {
                // Note - setting the widget color within this scope can
                // change the alpha value
                m_widget.color = m_color;
            }
        }
    }

    /// <summary>
    /// Unity initializor - grab cached components.
    /// </summary>
    void Awake()
    {
        m_widget = GetComponent<UIWidget>();
        GameUtils.EditorAssert(
            m_widget != null,
            "Cannot find UIWidget on " + name);

        if (m_widget != null)
        {
            // Captured in Awake so that later RGB writes carry the prefab's alpha rather than a
            // default of zero.
            m_color.a = m_widget.color.a; // Preserve our color's alpha
        }
    }

    void Start()
    {
        // Set initial color in Start, because we don't want to wipe out
        // non-default colors defined in the prefab/etc, which will already
        // exist by the time Start() runs.
        if (m_widget != null)
        {
            // Writes the cached RGB together with the preserved alpha. If SetColor has not run
            // yet, RGB is zero, which gives black.
            m_widget.color = Color;
        }
    }
}
