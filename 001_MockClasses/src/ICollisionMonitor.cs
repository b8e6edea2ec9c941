/*
 * Publishes collisions through a single event carrying CollisionEventArgs to subscribers.
 */
using System;

public interface ICollisionMonitor
{
    event EventHandler<CollisionEventArgs> CollisionEvent;
}
