using UnityEngine;

/// <summary>
/// Allows sprite colors to be adjusted at runtime.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class ColorizableSprite : Colorizable
{
    private Color m_color;
    private SpriteRenderer m_renderer;

    /// <summary>
    /// Connects the Color abstract function to Unity.
    /// </summary>
    /// <value>The color.</value>
    protected override Color Color
    {
        get {
            return m_color; 
        }
        set
        {
            // The colour is cached even when the renderer is missing, so Start can still apply it
            // later.
            m_color = value;
            ApplyColor(m_color);
        }
    }

    /// <summary>
    /// Unity initializor - grab cached components.
    /// </summary>
    void Awake()
    {
        // fetch the sprite renderer
        m_renderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        ApplyColor(Color);
    }

    /// <summary>
    /// Sets the sprite color.
    /// </summary>
    /// <param name="color">Color.</param>
    private void ApplyColor(Color color)
    {
        if (m_renderer != null)
        {
            // The colour includes alpha, so a fade also fades transparency.
            m_renderer.color = color;
        }
    }
}
