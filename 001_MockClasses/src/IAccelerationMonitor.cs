using System;

/// <summary>
/// Raised on each accelerometer reading from the toy.
/// </summary>
public interface IAccelerationMonitor
{
    event EventHandler<AccelerationEventArgs> AccelerationEvent;
}
