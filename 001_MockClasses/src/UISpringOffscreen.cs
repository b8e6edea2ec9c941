using UnityEngine;

/// <summary>
/// Tweens a UI element for a spring in-out animation
/// </summary>
/// <remarks>
/// Ramps up speed while moving in the direction of motion until it passes the destination;
/// then it slows quickly, so that the overshoot gets recovered over time (the latter portion
/// is what sells the springy effect).
/// </remarks>
public class UISpringOffscreen : UITweenOffscreen
{
    [SerializeField]
    private float m_overshootTime = 0.9f;
    [SerializeField]
    private float m_overshootAmount = 1.1f;
	
    protected override void OnUpdate(float factor, bool isFinished)
    {
        factor = SpringInterpolator(factor);
        base.OnUpdate(factor,isFinished);
    }

    /// <summary>
    /// overshoots the destination for a time, then eases back to it for the rest of the time
    /// </summary>
    /// <param name="t">The alpha [0,1] (or [0,2] if rewinding).</param>
    private float SpringInterpolator(float t)
    {
        // Times up to m_overshootTime follow the rising curve; the rest of the tween eases back
        // from the overshoot to the destination.
        if (t <= m_overshootTime)
            return RampUpInterpolator(t);
        else
            return RampDownInterpolator(t);
    }

    /// <summary>
    /// Fairly rapid ramp up to completion of the animation
    /// </summary>
    /// <param name="t">The alpha [0,1] (or [0,2] if rewinding).</param>
    private float RampUpInterpolator(float t)
    {
        float x1 = m_overshootTime;
        float y1 = m_overshootAmount;

        float x = t - x1;
        // Inverted parabola peaking at t = x1 with value y1. With 0.9 and 1.1 it gives 0 at t = 0,
        // 1.1 at t = 0.9, and about 0.84 at t = 0.5.
        return -(x*x)*y1/(x1*x1)+y1;
    }

    /// <summary>
    /// Recovers overshoot from  the ramp up by easing into place
    /// </summary>
    /// <param name="t">The alpha [0,1] (or [0,2] if rewinding).</param>
    private float RampDownInterpolator(float t)
    {
        float x1 = m_overshootTime;
        float y1 = m_overshootAmount;

        // Remaps the tail [x1,1] onto [0,1]. With x1 = 0.9, t = 0.95 gives x = 0.5.
        float x = (t - x1) / (1.0f - x1);
        // Half-cosine falling from 1 at x = 0 to 0 at x = 1, so the curve joins the peak without a
        // jump.
        float sinusoidal = ((0.5f * (Mathf.Cos(x*Mathf.PI)+1)));

        // Starts at y1 (1.1) and settles on exactly 1.0 when t = 1.
        return 1.0f + sinusoidal * (y1 - 1.0f);
    }

}
