using System;
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and lightness. Hue is an angle in radians, 0 to 2π (red at 0,
/// green at 2π/3, blue at 4π/3); saturation and lightness run from 0 to 1, lightness 1 being white.
/// </summary>
[Serializable]
public struct HSLColor
{
    public HSLColor(float hue, float saturation, float lightness)
        : this()
    {
        Hue = hue;
        Saturation = saturation;
        Lightness = lightness;
    }

    public HSLColor(Color color)
        : this()
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        Lightness = (max + min) / 2f;
        if (max == min)
        {
            return;
        }

        float delta = max - min;
        Saturation = Lightness > 0.5f ? delta / (2f - max - min) : delta / (max + min);
        float sixths;
        if (max == color.r)
        {
            sixths = (color.g - color.b) / delta + (color.g < color.b ? 6f : 0f);
        }
        else if (max == color.g)
        {
            sixths = (color.b - color.r) / delta + 2f;
        }
        else
        {
            sixths = (color.r - color.g) / delta + 4f;
        }
        Hue = sixths / 6f * 2f * Mathf.PI;
    }

    public float Hue { get; set; }

    public float Saturation { get; set; }

    public float Lightness { get; set; }

    public Color ToColor()
    {
        if (Saturation == 0f)
        {
            return new Color(Lightness, Lightness, Lightness);
        }

        float turn = Hue / (2f * Mathf.PI);
        float q = Lightness < 0.5f ? Lightness * (1f + Saturation) : Lightness + Saturation - Lightness * Saturation;
        float p = 2f * Lightness - q;
        return new Color(Channel(p, q, turn + 1f / 3f), Channel(p, q, turn), Channel(p, q, turn - 1f / 3f));
    }

    /// <summary>
    /// One RGB channel for the hue position t, in turns.
    /// </summary>
    private static float Channel(float p, float q, float t)
    {
        t -= Mathf.Floor(t);
        if (t < 1f / 6f) return p + (q - p) * 6f * t;
        if (t < 1f / 2f) return q;
        if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
        return p;
    }
}
