/*
 * Serves JSON held in two settable properties through the IAsyncJsonSource events, and records
 * queued events in a list instead of sending them anywhere. Each request raises its availability
 * event synchronously, inside the call, with whatever string the property holds, including null.
 * Queued events are acknowledged one at a time, oldest first, and only when AcknowledgeEventLog is
 * called, so a caller controls when acknowledgements arrive.
 */
using System.Collections.Generic;
using System;

namespace Achievements
{
    public class InMemoryAsyncJsonSource : IAsyncJsonSource
    {
        public string AchievementsJson { get; set; }
        public string ProgressJson { get; set; }

        /// <summary>
        /// Kept in arrival order, so index 0 is the oldest.
        /// </summary>
        private readonly List<QueuedEvent> m_receivedLogs = new List<QueuedEvent>();

        /// <summary>
        /// Returns a copy, so reading it does not affect the acknowledgement order.
        /// </summary>
        public List<QueuedEvent> ReceivedLogs
        {
            get { return new List<QueuedEvent>(m_receivedLogs); }
        }

        public event EventHandler<JsonIsAvailableEventArgs> AchievementJsonIsAvailable;
        public event EventHandler<JsonIsAvailableEventArgs> ProgressJsonIsAvailable;
        public event EventHandler<QueuedEventAcknowledgedEventArgs> QueuedEventAcknowledged;
        public event EventHandler<RequestFailedEventArgs> RequestFailed;

        /// <summary>
        /// The event is raised before this returns, so listeners' handlers run within this call.
        /// </summary>
        public void RequestAchievementJson()
        {
            var eventArgs = new JsonIsAvailableEventArgs()
            {
                Json = AchievementsJson
            };
            OnAchievementJsonIsAvailable(eventArgs);
        }

        /// <summary>
        /// Does nothing when the list is empty. The log is removed before the event is raised, so
        /// handlers already see it gone from ReceivedLogs.
        /// </summary>
        public void AcknowledgeEventLog()
        {
            if (m_receivedLogs.Count > 0)
            {
                QueuedEvent eventLog = m_receivedLogs[0];
                m_receivedLogs.Remove(eventLog);
                var eventArgs = new QueuedEventAcknowledgedEventArgs()
                {
                    EventLog = eventLog
                };
                OnEventLogAcknowledged(eventArgs);
            }
        }

        private void OnEventLogAcknowledged(QueuedEventAcknowledgedEventArgs e)
        {
            EventHandler<QueuedEventAcknowledgedEventArgs> handler = QueuedEventAcknowledged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void RequestProgressJson()
        {
            var eventArgs = new JsonIsAvailableEventArgs()
            {
                Json = ProgressJson
            };
            OnProgressJsonIsAvailable(eventArgs);
        }

        /// <summary>
        /// Duplicates are kept, and adding raises no acknowledgement.
        /// </summary>
        public void AddQueuedEvent(QueuedEvent log)
        {
            m_receivedLogs.Add(log);
        }

        private void OnAchievementJsonIsAvailable(JsonIsAvailableEventArgs e)
        {
            EventHandler<JsonIsAvailableEventArgs> handler = AchievementJsonIsAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnProgressJsonIsAvailable(JsonIsAvailableEventArgs e)
        {
            EventHandler<JsonIsAvailableEventArgs> handler = ProgressJsonIsAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
