/*
 * Carries the queued event a source has acknowledged, used to drop it from the local queue.
 */
using System;

namespace Achievements
{
    public class QueuedEventAcknowledgedEventArgs : EventArgs
    {
        public QueuedEvent EventLog { get; set; }
    }
}
