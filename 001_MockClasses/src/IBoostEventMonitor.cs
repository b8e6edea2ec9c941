using System;

/// <summary>
/// Boost level updates, and the start and end of a boost.
/// </summary>
public interface IBoostEventMonitor
{
    event EventHandler<BoostNotificationEventArgs> BoostNotificationEvent;
    event EventHandler<BoostNotificationEventArgs> BoostStartedEvent;
    event EventHandler<BoostNotificationEventArgs> BoostEndedEvent;
}
