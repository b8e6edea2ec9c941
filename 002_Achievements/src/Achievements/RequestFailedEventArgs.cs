/*
 * Carries a failure reason for a failed source request; AchievementControl acts on the event
 * without reading it.
 */
using System;

namespace Achievements
{
    public class RequestFailedEventArgs : EventArgs
    {
        public string FailureReason { get; set; }
    }
}
