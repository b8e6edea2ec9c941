using UnityEngine;

/// <summary>
/// The colour wheel's sprite: Size is its width and height, Radius the fraction of them the wheel
/// covers.
/// </summary>
public class RadialSprite : UISprite
{
    [SerializeField]
    private float m_radius = 1f;

    public Vector2 Size
    {
        get { return localSize; }
    }

    public float Radius
    {
        get { return m_radius; }
    }
}
