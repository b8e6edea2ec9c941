using UnityEngine;
using System.Collections;

/// <summary>
/// This component temporarily changes the colorizable color to white, blinking to and from, using
/// the specified durations, then reverts back to its default colorizable color. For example, we can
/// animate in a custom color menu onto the scene.
/// </summary>
[RequireComponent(typeof(PaletteElementBase), typeof(Colorizable))]
public class FlashColorColorizable : MonoBehaviour
{
    public float ShowDuration { get; set; }
    public float HideDuration { get; set; }
    public float Delay { get; set; }

    /// <summary>
    /// Unity3D Colorizable.
    /// </summary>
    private Colorizable m_colorizable;

    /// <summary>
    /// PaletteElementBase component, used to extract the color components from.
    /// </summary>
    private PaletteElementBase m_elementBase;

    /// <summary>
    /// Awake message.
    /// </summary>
    private void Awake()
    {
        m_colorizable = GetComponent<Colorizable>();
        m_elementBase = GetComponent<PaletteElementBase>();
    }

    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        if (m_elementBase != null && m_colorizable != null)
        {
            StartCoroutine(Blink());
        }
    }

    /// <summary>
    /// Animation that waits for the specified delay, then blinks to white, followed by
    /// blinking to the original target color.
    /// </summary>
    /// <returns>A coroutine.</returns>
    IEnumerator Blink()
    {
        // The phases run in sequence: delay, then to white, then back to the color.
        yield return new WaitForSeconds(Delay);
        yield return StartCoroutine(BlinkToWhite());
        yield return StartCoroutine(BlinkToColor());
    }

    /// <summary>
    /// Animation that lerps from the target color to white, then finally,
    /// just to keep it consistent, snaps to white once the animation
    /// is complete - this reduces errors. The lerp starts at
    /// the element color and ends at the color white.
    /// </summary>
    /// <returns>A coroutine.</returns>
    IEnumerator BlinkToWhite()
    {
        // ShowDuration is halved here and HideDuration in the other half, so each phase takes half
        // its configured time. For example, ShowDuration 0.4 gives 0.2 s to white.
        float halfDuration = ShowDuration * 0.5f;
        float time = 0f;
        while (time < halfDuration)
        {
            time += Time.deltaTime;
            // The palette color is re-read every frame, so a palette change during the flash is
            // followed.
            Color origin = m_elementBase.GetCurrentColor();
            Color dest = Color.white;
            // t can exceed 1 on the last frame. The snap after the loop then sets the exact end
            // color.
            float t = time / halfDuration;
            m_colorizable.SetColor((1.0f-t) * origin + t * dest, true);
            yield return null;
        }
        m_colorizable.SetColor(Color.white, true);
    }

    /// <summary>
    /// Animation that lerps from the color white into the target color, then finally,
    /// just to keep it consistent, snaps to the color once the animation
    /// is complete - this reduces errors. The lerp starts at
    /// color white and ends at the element color.
    /// </summary>
    /// <returns>A coroutine.</returns>
    IEnumerator BlinkToColor()
    {
        float halfDuration = HideDuration * 0.5f;
        float time = 0f;
        while (time < halfDuration)
        {
            time += Time.deltaTime;
            Color dest = m_elementBase.GetCurrentColor();
            Color origin = Color.white;
            float t = time / halfDuration;
            m_colorizable.SetColor(t * dest + (1.0f - t)*origin, true);
            yield return null;
        }
        // A final snap sets the exact palette color, because the last lerp step may overshoot.
        m_colorizable.SetColor(m_elementBase.GetCurrentColor(), true);
    }
}
