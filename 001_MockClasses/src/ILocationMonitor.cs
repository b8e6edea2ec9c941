/*
 * Publishes location updates through one event carrying LocationUpdatedEventArgs.
 */
using System;

public interface ILocationMonitor
{
    event EventHandler<LocationUpdatedEventArgs> LocationUpdatedEvent;
}
