using UnityEngine;

/// <summary>
/// Allows a mesh to be colorized at runtime.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class ColorizableMesh : Colorizable
{
    private Color m_color;
    private Renderer m_renderer;

    /// <summary>
    /// Connects the Color abstract function to Unity.
    /// </summary>
    /// <value>The color.</value>
    protected override Color Color
    {
        // Returns the cached value, not the material colour, so it reads back what was last set.
        get { return m_color; }
        set
        {
            m_color = value;
            ApplyColor(m_color);
        }
    }

    /// <summary>
    /// Unity initializor - grab cached components.
    /// </summary>
    void Awake()
    {
        // fetch the renderer
        m_renderer = GetComponent<Renderer>();
        GameUtils.EditorAssert(
            m_renderer != null,
            "Cannot find Renderer component");
    }

    /// <summary>
    /// Unity initializer - set initial color.
    /// </summary>
    void Start()
    {
        // Pushes the cached colour, which may already have been set by SetColor before Start, onto
        // the renderer.
        ApplyColor(Color);
    }

    /// <summary>
    /// Sets the mesh color.
    /// </summary>
    /// <param name="color">Color.</param>
    private void ApplyColor(Color color)
    {
        // The renderer can be null, because the assert above only fires in the editor.
        if (m_renderer != null)
        {
            // use the material property instead of sharedMaterial, so that modifications are made on instances
            m_renderer.material.color = color;
        }
    }
}
