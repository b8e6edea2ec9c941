using UnityEngine;
using System.Collections;

/// <summary>
/// Allows color adjustments to a UI element at runtime.
/// </summary>
public abstract class Colorizable : MonoBehaviour
{
    /// <summary>
    /// Fade length in seconds. FadeColor divides elapsed time by it, so it must stay above zero.
    /// </summary>
    private const float kColorFadeTime = 0.25f;
    private bool m_fadeCoroutine;
    private bool m_immediate;
    private float m_fadeStartTime;
    private Color m_fadeStartColor;
    private Color m_fadeStopColor;

    /// <summary>
    /// Color is abstract because different UI elements have different color
    /// implementations.
    /// </summary>
    protected abstract Color Color { get; set; }

    /// <summary>
    /// Sets the color with either a fade or an instant change.
    /// <param name="color"> color to set. </param>
    /// <param name="immediate"> Immediately change to the new color (no
    /// interpolation) </param>
    /// </summary>
    public void SetColor(Color color, bool immediate = false)
    {
        // fade from previous color, unless we're staring from zero
        m_immediate = m_fadeStartTime == 0 || immediate;
        // The first call finds m_fadeStartTime at zero, so it always snaps to the colour instead
        // of fading from an unset start colour.
        m_fadeStartTime = Time.time;
        // The new fade starts from the previous target, not from the colour currently shown. A
        // fade that is cut short therefore jumps to its target first.
        m_fadeStartColor = m_fadeStopColor;
        m_fadeStopColor = color;

        // If we're disabled, don't bother fading as nobody will see it.
        if (immediate || !gameObject.activeInHierarchy)
        {
            Color = m_fadeStopColor;
        }
        else if (!m_fadeCoroutine)  // Only start one coroutine at a time
        {
            // A running coroutine picks up the new start time and colours on its next step, so a
            // second one is never needed.
            StartCoroutine(FadeColor());
        }
    }

    /// <summary>
    /// OnDisable terminates any color fade.
    /// </summary>
    void OnDisable()
    {
        // If the object is disabled mid-fade, the coroutine dies with it. Snapping to the target
        // here and clearing the flag lets the next SetColor start a fresh fade.
        if (m_fadeCoroutine)
        {
            Color = m_fadeStopColor;
        }
        m_fadeCoroutine = false;
    }

    /// <summary>
    /// Get the current color fade destination color.
    /// </summary>
    public Color GetColor()
    {
        return m_fadeStopColor;
    }

    /// <summary>
    /// Interpolates from the start color to the stop color over
    /// kColorFadeTime, using Unity's Time.
    /// </summary>
    private IEnumerator FadeColor()
    {
        m_fadeCoroutine = true;
        // Time is measured from m_fadeStartTime, which SetColor can reset during the fade. That
        // restarts the interpolation without restarting the coroutine.
        float time = Time.time - m_fadeStartTime;

        // kColorFadeTime cannot be changed in fade otherwise we could run
        // off the edge
        while (time < kColorFadeTime)
        {
            if (m_immediate)
            {
                break;
            }

            // Interpolate and yield
            float t = time / kColorFadeTime;
            // Linear blend. Example: at 0.1s of 0.25s, t = 0.4, so the result is 40% of the stop
            // colour plus 60% of the start colour.
            Color c = (t * m_fadeStopColor) + ((1f - t) * m_fadeStartColor);
            Color = c;

            yield return null;
            time = Time.time - m_fadeStartTime;
        }

        // lock on color and end
        Color = m_fadeStopColor;
        // Clearing the flag lets a later SetColor start a new coroutine.
        m_fadeCoroutine = false;
    }
}
