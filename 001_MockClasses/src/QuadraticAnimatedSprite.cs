/*
 * Creates a sprite object that moves along a quadratic Bézier curve over AnimationDuration seconds
 * and then destroys itself. Generate builds the object with a UISprite, parents it under the given
 * transform at the parent's origin, sets the atlas, sprite and depth, and places it at the curve
 * start. Update advances the elapsed time each frame and evaluates the curve at elapsed time
 * divided by duration.
 */
using UnityEngine;

public class QuadraticAnimatedSprite : MonoBehaviour
{
    private float m_currentTime;
    private Transform m_transform;

    public QuadraticBezierCurve Curve { get; private set; }
    public float AnimationDuration { get; private set; }

    private void Awake()
    {
        m_transform = transform;    
    }

    public static QuadraticAnimatedSprite Generate(
        Transform parent,
        string objectName,
        string spriteName,
        UIAtlas atlas,
        QuadraticBezierCurve curve,
        float animationDuration,
        int depth
        )
    {
        GameObject newObject = new GameObject(objectName, typeof(QuadraticAnimatedSprite), typeof(UISprite));

        // Setting transform.parent keeps the world pose, so the fresh local values are saved and
        // restored afterwards. This places the sprite at the parent's origin with unit scale.
        Vector3 localPosition = newObject.transform.localPosition;
        Quaternion localRotation = newObject.transform.localRotation;
        Vector3 localScale = newObject.transform.localScale;

        newObject.layer = parent.gameObject.layer;
        newObject.transform.parent = parent;
        newObject.name = objectName;

        newObject.transform.localPosition = localPosition;
        newObject.transform.localRotation = localRotation;
        newObject.transform.localScale = localScale;

        UISprite sprite = newObject.GetComponent<UISprite>();

        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.MakePixelPerfect();
        sprite.depth = depth;

        QuadraticAnimatedSprite behaviour = newObject.GetComponent<QuadraticAnimatedSprite>();
        behaviour.Curve = curve;
        behaviour.AnimationDuration = animationDuration;

        // Placing the sprite at the curve start now keeps it from showing at the parent's origin
        // for a frame.
        behaviour.UpdatePosition();

        return behaviour;    
    }

    void Update()
    {
        m_currentTime += Time.deltaTime;

        // The last frame drawn uses a fraction below 1, and the object is then destroyed rather
        // than moved to the curve end.
        if (m_currentTime < AnimationDuration)
        {
            UpdatePosition();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void UpdatePosition()
    {
        // With a duration of 2 and 0.5 s elapsed, the curve is evaluated at 0.25.
        m_transform.position = Curve.Evaluate(m_currentTime / AnimationDuration);
    }
}
