/*
 * Exposes a mission's icon, time and progress as read-only values, each paired with its own change
 * event.
 */
using System;

public interface IMissionViewMonitor
{
    event EventHandler<ChallengeIconChangedEventArgs> IconChanged;
    event EventHandler<ChallengeTimeChangedEventArgs> TimeChanged;
    event EventHandler<ChallengeProgressChangedEventArgs> ProgressChanged;

    MissionIconId Icon{ get; }
    float Time{ get; }
    float Progress{ get; }

}
