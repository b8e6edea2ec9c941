/*
 * Gets or sets one color as HSL, RGB or int, with a change event.
 */
using System;
using UnityEngine;

public interface IColorChanger
{
    HSLColor Color { get; set; }
    Color RGBColor { get; set; }
    int ColorInt { get; set; }
    event EventHandler<ColorComittedEventArgs> ColorHasChanged;
}
