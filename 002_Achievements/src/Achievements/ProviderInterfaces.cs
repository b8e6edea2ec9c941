using System;
using System.Collections.Generic;

namespace Achievements
{
    /// <summary>
    /// The remote achievement service: requests are answered later through the events.
    /// </summary>
    public interface IAsyncProvider
    {
        event EventHandler<AchievementsReceivedEventArgs> AchievementsReceived;
        event EventHandler<EventEntitiesReceivedEventArgs> EventEntitiesReceived;
        event EventHandler<QueuedEventAcknowledgedEventArgs> QueuedEventAcknowledged;
        event EventHandler<RequestFailedEventArgs> RequestFailed;

        void RequestAchivementList();
        void RequestProgress();
        void AddQueuedEvent(QueuedEvent queuedEvent);
    }

    /// <summary>
    /// The local cache of achievements, progress and events not yet acknowledged by the service.
    /// </summary>
    public interface ISyncronousProvider
    {
        List<Achievement> Achievements { get; set; }
        List<EventEntity> EventEntities { get; set; }
        List<QueuedEvent> QueuedEvents { get; }

        void AddQueuedEvent(QueuedEvent queuedEvent);
        void ClearQueuedEvent(QueuedEvent queuedEvent);
    }

    /// <summary>
    /// Transport that fetches the service's JSON and sends it queued events.
    /// </summary>
    public interface IAsyncJsonSource
    {
        event EventHandler<JsonIsAvailableEventArgs> AchievementJsonIsAvailable;
        event EventHandler<JsonIsAvailableEventArgs> ProgressJsonIsAvailable;
        event EventHandler<QueuedEventAcknowledgedEventArgs> QueuedEventAcknowledged;
        event EventHandler<RequestFailedEventArgs> RequestFailed;

        void RequestAchievementJson();
        void RequestProgressJson();
        void AddQueuedEvent(QueuedEvent queuedEvent);
    }

    /// <summary>
    /// Where the local cache keeps its JSON strings.
    /// </summary>
    public interface ILocalJsonSource
    {
        string AchievementsJson { get; set; }
        string ProgressJson { get; set; }
        string QueuedEventsJson { get; set; }
    }
}
