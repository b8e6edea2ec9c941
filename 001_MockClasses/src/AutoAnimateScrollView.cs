using UnityEngine;
using System.Collections;

/// <summary>
/// Automatically animates a scroll view when a scroll is invoked. 
/// </summary>
[RequireComponent(typeof(UIScrollView))]
public class AutoAnimateScrollView : MonoBehaviour
{
    /// <summary>
    /// If this bool is set, then the scroll view will move once Start is called.
    /// </summary>
    [SerializeField]
    private bool m_scrollOnStart;

    /// <summary>
    /// Serialized duration to move the view.
    /// </summary>
    [SerializeField]
    private float m_duration = 1f;

    /// <summary>
    /// Serialized interpolation curve used to animate positional target.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_interpolationCurve;

    /// <summary>
    /// Internal UIScrollView member.
    /// </summary>
    private UIScrollView m_scrollView;

    /// <summary>
    /// The members original position, used when animating back 
    /// to the originally desired position.
    /// </summary>
    private Vector3 m_originalPosition;

    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        m_originalPosition = transform.localPosition;
        m_scrollView = GetComponent<UIScrollView>();

        if (m_scrollOnStart)
        {
            Vector3 newPosition = m_originalPosition;
            // The view is pushed far off-screen before the first frame, so it slides in from
            // outside rather than popping.
            newPosition.x += 10000;
            newPosition.y -= 10000;
            transform.localPosition = newPosition;
            Scroll();
        }
    }

    /// <summary>
    /// Public function that instigates a scroll.
    /// Note, usually you want the genericized region in the scroll view prefab
    /// to scroll when the scroll is active, but the real content is revealed
    /// at the start of the transition.
    /// </summary>
    public void Scroll()
    {
        StartCoroutine(ScrollCoroutine());
    }

    /// <summary>
    /// Scrolls to the provided location. Convenient for working with Attention Demander.
    /// </summary>
    /// <param name="toPosition">Position to scroll to.</param>
    public void Scroll(Vector3 toPosition)
    {
        // The given position becomes the new rest position, and later parameterless scrolls return
        // to it.
        m_originalPosition = toPosition;
        Scroll();
    }

    /// <summary>
    /// Coroutine for moving the actual object.
    /// </summary>
    /// <returns>Necessary IEnumerator.</returns>
    private IEnumerator ScrollCoroutine()
    {
        //wait a bit to ensure bounds are configured.
        Vector3 startPosition = m_originalPosition;
        // Bounds are read one frame later, after the scroll view has laid out its content.
        yield return null;
        if (m_scrollView.movement == UIScrollView.Movement.Horizontal) // horizontal movement
        {
            // The slide starts half the content size away, +x for horizontal and -y otherwise. For
            // example, a width of 800 starts the slide 400 units right of the rest position.
            startPosition.x += m_scrollView.bounds.size.x / 2f;
        }
        else // vertical movement
        {
            startPosition.y -= m_scrollView.bounds.size.y / 2f;
        }

        float currentTime = 0;
        // The final frame evaluates the curve with a time above 1. The ending position depends on
        // the curve at or beyond 1. The coroutine does not snap to the rest position.
        while (currentTime < m_duration)
        {
            currentTime += Time.deltaTime;
            float normalizedCurrentTime = currentTime / m_duration;
            float interpolatedValue = m_interpolationCurve.Evaluate(normalizedCurrentTime);
            transform.localPosition = Vector3.Lerp(startPosition, m_originalPosition, interpolatedValue);
            yield return null;
        }
    }
}
