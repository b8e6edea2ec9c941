/*
 * Exposes the current unsigned core count and an event raised when it changes.
 */
using System;

public interface ICoresMonitor
{
    uint Cores { get; }
    event EventHandler<CoresNotificationEventArgs> CoresChangedEvent;
}
