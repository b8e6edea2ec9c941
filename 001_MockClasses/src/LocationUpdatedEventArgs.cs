/*
 * Carries an x and y location reading as floats that are read-only outside the class.
 */
using System;

public class LocationUpdatedEventArgs : EventArgs {
    public LocationUpdatedEventArgs(float x, float y) {
        X = x;
        Y = y;
    }

    public float X { get; private set; }
    public float Y { get; private set; }
}
