/*
 * Event argument that carries no data, so handlers can react only to the event being raised.
 */
using System;
using UnityEngine;

public class CollisionEventArgs : EventArgs
{
    public CollisionEventArgs()
    {
    }
}
