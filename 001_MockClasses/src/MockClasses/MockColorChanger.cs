using UnityEngine;
using System;
using RennoVex;

namespace MockClasses
{
    /// <summary>
    /// Mock implementation for use within the editor.
    /// You can set the color on the robot's LED strip.
    /// </summary>
    public class MockColorChanger : IColorChanger
    {
        /// <summary>
        /// Starts as black, and no event fires until Color is assigned.
        /// </summary>
        private HSLColor m_color = new HSLColor( 0.0f, 0.0f, 0.0f );

        #region Notification Events
        /// <summary>
        /// When the color is committed to the device, it fires this event
        /// </summary>
        public event EventHandler<ColorComittedEventArgs> ColorHasChanged;
        #endregion // Notification Events

        #region Public Interace
        /// <summary>
        /// Every assignment fires ColorHasChanged, even when the colour is the same as before.
        /// </summary>
        public HSLColor Color {
            get { return m_color; }
            set {
                m_color = value;
                OnColorHasChanged( new ColorComittedEventArgs{ NewColor = RGBColor } );
            }
        }

        /// <summary>
        /// This is converted from the HSL value each time it is read; setting it converts to HSL
        /// and goes through Color.
        /// </summary>
        public Color RGBColor {
            get {
                return Color.ToColor();
            }
            set {
                Color = new HSLColor( value );
            }
        }

        public int ColorInt {
            get {
                // Convert 0.0-1.0 colors to 0-255 colors
                Color rgb = RGBColor;
                // Truncates instead of rounding, so a channel of 0.999 becomes 254.
                int r = (int)(rgb.r * 255.0f);
                int g = (int)(rgb.g * 255.0f);
                int b = (int)(rgb.b * 255.0f);

                // Convert to 0xRRGGBB int
                int ret = ( r << 16 ) | ( g << 8 ) | b;
                return ret;
            }
            set {
                // Convert to color and set
                RGBColor = GetColorFromInt( value );
            }
        }
        #endregion // Public Interface

        private Color GetColorFromInt( int value ) {
            // Remove the first byte because we don't need it
            value &= 0x00ffffff;

            // colors are in 0xRRGGBB order.
            float r = GetColorValue( 16, value );
            float g = GetColorValue(  8, value );
            float b = GetColorValue(  0, value );

            return new Color( r, g, b );
        }

        private static float GetColorValue( int position, int value ) {
            // Moves the channel's byte down to the lowest position and scales it from 0..255 to
            // 0..1. For example, 0x80 gives about 0.502.
            return ( ( value >> position ) & 0xff ) / 255.0f;
        }

        #region Local Interface
        /// <summary>
        /// This is called when the Color has been finalized and comitted to a device
        /// </summary>
        /// <param name="e">contains the new color</param>
        protected virtual void OnColorHasChanged(ColorComittedEventArgs e) {
            // Has someone subscribed to the event?
            if(ColorHasChanged != null) {
                ColorHasChanged(this, e);
            } // end if
        } // end ColorHasChanged()
        #endregion // Local Interface
    }
}
