/*
 * Holds three axis values X, Y and Z together with their magnitude AccelOne, the square root of
 * the sum of their squares; for (3, 4, 0), AccelOne is 5.
 */
using UnityEngine;
using System;


public class AccelerationEventArgs : EventArgs
{
    public AccelerationEventArgs(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;

        x *= x;
        y *= y;
        z *= z;

        AccelOne = (float) Math.Sqrt(x + y + z);
    }

    public float X { get; private set; }
    public float Y { get; private set; }
    public float Z { get; private set; }
    public float AccelOne { get; private set; }
}
