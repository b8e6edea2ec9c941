/*
 * Keeps an in-memory list of achievements and per-event progress counts, merges them from a
 * synchronous local store and an asynchronous remote provider, and raises an event when logged
 * progress pushes an achievement over its threshold. LogEvent adds to a count, writes all counts
 * to the local store, and queues a GUID-tagged event with both providers. A remote acknowledgement
 * later removes that event from the local queue. Remote answers arrive through provider events
 * wired in the constructor. FetchInitialState chains local loading, a remote achievement request
 * and a remote progress request before raising InitialStateReceived. Progress merges keep the
 * larger count per event string, and AddAchievement ignores repeated Ids.
 */
using System;
using System.Collections.Generic;

namespace Achievements
{
    public class AchievementControl
    {
        /// <summary>
        /// Remote side, whose answers come back as events handled below; it also receives every
        /// queued event.
        /// </summary>
        private readonly IAsyncProvider m_remoteProvider;
        /// <summary>
        /// Local store, written on every logged event and read by the Fetch-local methods.
        /// </summary>
        private readonly ISyncronousProvider m_localProvider;

        /// <summary>
        /// Achievement definitions, unique by Id when added through AddAchievement.
        /// </summary>
        private readonly List<Achievement> m_achievements = new List<Achievement>();
        /// <summary>
        /// One entity per event string, found through GetEventEntity; entities are stored as the
        /// instances passed in, so later count changes act on those same objects.
        /// </summary>
        private readonly List<EventEntity> m_eventEntities = new List<EventEntity>();

        public event EventHandler<AchievementEarnedEventArgs> AchievementHasBeenEarned;
        public event EventHandler<AchievementsReceivedEventArgs> AchievementsReceived;
        public event EventHandler<StateReceivedEventArgs> InitialStateReceived;

        public AchievementControl(IAsyncProvider remoteProvider, ISyncronousProvider localProvider)
        {
            m_remoteProvider = remoteProvider;
            m_localProvider = localProvider;

            // These handlers stay subscribed for the object's lifetime and run before any handler
            // FetchInitialState adds later, because C# events invoke handlers in subscription
            // order.
            m_remoteProvider.AchievementsReceived += HandleAchievementsReceived;
            m_remoteProvider.EventEntitiesReceived += HandleEventEntitiesReceived;
            m_remoteProvider.QueuedEventAcknowledged += HandleQueuedEventAcknowledged;
        }

        /// <summary>
        /// Merges each received entity by the larger-count rule in AddEventEntity; a null args
        /// object is ignored.
        /// </summary>
        private void HandleEventEntitiesReceived(object sender, EventEntitiesReceivedEventArgs e)
        {
            if (e != null)
            {
                foreach (EventEntity eventEntity in e.EventEntities)
                {
                    AddEventEntity(eventEntity);
                }
            }
        }

        /// <summary>
        /// Replaces the definitions instead of merging, and going through AddAchievement drops
        /// repeated Ids within the received list. The received list is then persisted locally
        /// before listeners are notified, so subscribers already see the updated Achievements.
        /// </summary>
        private void HandleAchievementsReceived(object sender, AchievementsReceivedEventArgs e)
        {
            m_achievements.Clear();

            foreach (Achievement achievement in e.Achievements)
            {
                AddAchievement(achievement);
            }

            m_localProvider.Achievements = e.Achievements;

            OnAchievementsReceived(e);
        }

        /// <summary>
        /// Removes the acknowledged event from the local queue; QueuedEvent compares by value, so
        /// the copy deserialized from local JSON matches the acknowledged instance.
        /// </summary>
        private void HandleQueuedEventAcknowledged(object sender, QueuedEventAcknowledgedEventArgs e)
        {
            if (e.EventLog != null)
            {
                m_localProvider.ClearQueuedEvent(e.EventLog);
            }
        }

        /// <summary>
        /// Pairs each achievement with its progress entity, or null when no event of that string is
        /// known; these are the stored entities themselves, not the clones EventEntities returns.
        /// </summary>
        public List<AchievementWithProgress> AchievementsWithProgress
        {
            get
            {
                List<Achievement> achievements = Achievements;
                var achivementsWithProgress = new List<AchievementWithProgress>();
                foreach (Achievement achievement in achievements)
                {
                    var achievementWithProgress = new AchievementWithProgress
                                                {
                                                    Achievement = achievement,
                                                    EventEntity = GetEventEntity(achievement.EventString)
                                                };
                    achivementsWithProgress.Add(achievementWithProgress);
                }

                return achivementsWithProgress;
            }
        }

        public List<Achievement> Achievements
        {
            // A copy of the list, so callers cannot change membership; the Achievement objects
            // themselves are shared.
            get { return new List<Achievement>(m_achievements); }
        }

        public List<EventEntity> EventEntities
        {
            get
            {
                // Each entity is rebuilt through the EventEntity copy constructor, so callers get
                // new instances rather than the stored objects.
                var clonedEventEntities = new List<EventEntity>();
                foreach (EventEntity eventEntity in m_eventEntities)
                {
                    clonedEventEntities.Add(new EventEntity(eventEntity));
                }
                return clonedEventEntities;
            }
        }

        /// <summary>
        /// Recomputed on every read; LogEvent takes it before and after a change to detect newly
        /// earned achievements.
        /// </summary>
        public List<Achievement> EarnedAchievements
        {
            get
            {
                var achievements = new List<Achievement>();
                foreach (Achievement achievement in m_achievements)
                {
                    if(IsAchievementEarned(achievement))
                    {
                        achievements.Add(achievement);
                    }
                }
                return achievements;
            }
        }

        /// <summary>
        /// Earned when an entity exists and its count is at least the threshold, e.g. count 5
        /// against threshold 5 is earned, count 4 is not. With no entity the result is false even
        /// for a threshold of 0.
        /// </summary>
        private bool IsAchievementEarned(Achievement achivement)
        {
            EventEntity eventEntity = GetEventEntity(achivement.EventString);
            if (eventEntity != null && (eventEntity.EventCount >= achivement.Threshold))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scan by Id; an achievement whose Id is already present is ignored, keeping the
        /// first one.
        /// </summary>
        public void AddAchievement(Achievement achievement)
        {
            string id = achievement.Id;
            foreach (Achievement achieve in m_achievements)
            {
                if (id == achieve.Id)
                {
                    return;
                }
            }
            m_achievements.Add(achievement);
        }

        /// <summary>
        /// An existing entity keeps the larger of the two counts: stored 3 and received 5 gives 5,
        /// while stored 7 and received 5 stays 7. An unknown event string stores the given
        /// instance.
        /// </summary>
        public void AddEventEntity(EventEntity eventEntity)
        {
            EventEntity oldEntity = GetEventEntity(eventEntity.EventString);
            if (oldEntity != null)
            {
                if (eventEntity.EventCount > oldEntity.EventCount)
                {
                    oldEntity.EventCount = eventEntity.EventCount;
                }
            }
            else
            {
                m_eventEntities.Add(eventEntity);
            }
        }

        /// <summary>
        /// Logs a single occurrence.
        /// </summary>
        public void LogEvent(string eventString)
        {
            LogEvent(eventString, 1);
        }

        /// <summary>
        /// Only a null or empty string or an amount of zero is rejected; negative amounts pass and
        /// lower the count.
        /// </summary>
        public void LogEvent(string eventString, int number)
        {
            if (!IsValidEvent(eventString, number))
            {
                return;
            }

            // Taken before the count changes so it can be compared with the list afterwards.
            var oldEarnedAchievements = EarnedAchievements;

            // Update local progress
            AddEventEntity(eventString, number);

            // Check for newly earned achievements
            CheckForNewEarnedAchivements(oldEarnedAchievements);
        }

        private static bool IsValidEvent(string eventString, int number)
        {
            return !string.IsNullOrEmpty(eventString) && number != 0;
        }

        /// <summary>
        /// Creates an entity for an unseen string, adds the amount to it, saves the whole entity
        /// list locally, and queues the amount itself, not the new total, for the remote side.
        /// </summary>
        private void AddEventEntity(string eventString, int number)
        {
            EventEntity eventEntity = GetEventEntity(eventString);

            if (eventEntity == null)
            {
                eventEntity = new EventEntity(eventString);
                AddEventEntity(eventEntity);
            }

            eventEntity.EventCount += number;
            // A new list is passed so the store does not hold the internal list; the entity
            // objects in it are shared.
            m_localProvider.EventEntities = new List<EventEntity>(m_eventEntities);

            AddQueuedEvent(eventEntity, number);
        }

        private void AddQueuedEvent(EventEntity eventEntity, int number)
        {
            // A fresh GUID gives each queued event its own identity, so two logs of the same
            // string and amount still differ under QueuedEvent.Equals.
            var eventLog = new QueuedEvent(Guid.NewGuid().ToString(), eventEntity.EventString, number);
            m_remoteProvider.AddQueuedEvent(eventLog);
            m_localProvider.AddQueuedEvent(eventLog);
        }

        /// <summary>
        /// Raises one event per achievement in the new list that is missing from the old one, found
        /// with List.Contains and so by Achievement's own equality. When the earned count has not
        /// grown, nothing is raised.
        /// </summary>
        private void CheckForNewEarnedAchivements(ICollection<Achievement> oldEarnedAchievements)
        {
            List<Achievement> currentEarnedAchievments = EarnedAchievements;

            if (currentEarnedAchievments.Count > oldEarnedAchievements.Count)
            {
                foreach (Achievement achievement in currentEarnedAchievments)
                {
                    if (!oldEarnedAchievements.Contains(achievement))
                    {
                        var eventArgs = new AchievementEarnedEventArgs { Achievement = achievement };
                        OnAchievementHasBeenEarned(eventArgs);
                    }
                }
            }
        }

        private void OnAchievementHasBeenEarned(AchievementEarnedEventArgs e)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // handler list even if a subscriber leaves in between.
            EventHandler<AchievementEarnedEventArgs> handler = AchievementHasBeenEarned;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnAchievementsReceived(AchievementsReceivedEventArgs e)
        {
            EventHandler<AchievementsReceivedEventArgs> handler = AchievementsReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnInitialStateReceived(StateReceivedEventArgs e)
        {
            EventHandler<StateReceivedEventArgs> handler = InitialStateReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Returns the first entity whose string matches by ordinal ==, or null; the search is
        /// linear in the number of entities.
        /// </summary>
        private EventEntity GetEventEntity(string eventString)
        {
            EventEntity returnEvent = null;
            foreach (EventEntity eventEntity in m_eventEntities)
            {
                if (eventEntity.EventString == eventString)
                {
                    returnEvent = eventEntity;
                    break;
                }
            }

            return returnEvent;
        }

        /// <summary>
        /// The result comes back through the AchievementsReceived event, not as a return value.
        /// </summary>
        public void FetchRemoteAchievements()
        {
            m_remoteProvider.RequestAchivementList();
        }

        public void FetchRemoteProgress()
        {
            m_remoteProvider.RequestProgress();
        }

        /// <summary>
        /// Replaces the definitions with the stored list as it is, without the Id check
        /// AddAchievement applies.
        /// </summary>
        public void FetchLocalAchievements()
        {
            m_achievements.Clear();
            m_achievements.AddRange(m_localProvider.Achievements);
        }

        /// <summary>
        /// Stored counts are merged, so loading local progress never lowers a count already held.
        /// </summary>
        public void FetchLocalProgress()
        {
            foreach (EventEntity entity in m_localProvider.EventEntities)
            {
                AddEventEntity(entity);
            }
        }

        /// <summary>
        /// Local data is loaded first, so the state assembled after a remote failure still holds
        /// it. The handlers then chain achievements, progress and assembly. InitialStateReceived is
        /// raised only after remote progress arrives or RequestFailed fires. With a source that
        /// answers synchronously, the whole chain can finish before this method returns.
        /// </summary>
        public void FetchInitialState()
        {
            FetchLocalAchievements();
            FetchLocalProgress();

            m_remoteProvider.AchievementsReceived += HandleAchievementsReceivedForInitialState;
            m_remoteProvider.RequestFailed += HandleInitialStateRequestFailed;
            FetchRemoteAchievements();
        }

        /// <summary>
        /// Any failure ends the chain. Removing a handler that was never added is a no-op in C#, so
        /// both removals are valid whichever step failed.
        /// </summary>
        private void HandleInitialStateRequestFailed(object sender, RequestFailedEventArgs args)
        {
            m_remoteProvider.AchievementsReceived -= HandleAchievementsReceivedForInitialState;
            m_remoteProvider.EventEntitiesReceived -= HandleEventEntitiesReceivedForInitialState;
            AssembleInitialState();
        }

        /// <summary>
        /// Runs after HandleAchievementsReceived, which was subscribed earlier, so the definitions
        /// are already replaced and persisted. It removes itself so it fires once, then requests
        /// progress.
        /// </summary>
        private void HandleAchievementsReceivedForInitialState(object sender, AchievementsReceivedEventArgs args)
        {
            m_remoteProvider.AchievementsReceived -= HandleAchievementsReceivedForInitialState;
            m_remoteProvider.EventEntitiesReceived += HandleEventEntitiesReceivedForInitialState;
            FetchRemoteProgress();
        }

        /// <summary>
        /// Runs after HandleEventEntitiesReceived has merged the remote counts, so the assembled
        /// state includes them.
        /// </summary>
        private void HandleEventEntitiesReceivedForInitialState(object sender, EventEntitiesReceivedEventArgs args)
        {
            m_remoteProvider.EventEntitiesReceived -= HandleEventEntitiesReceivedForInitialState;

            AssembleInitialState();
        }

        /// <summary>
        /// Removing the failure handler keeps later request failures from raising
        /// InitialStateReceived again.
        /// </summary>
        private void AssembleInitialState()
        {
            m_remoteProvider.RequestFailed -= HandleInitialStateRequestFailed;

            SynchronizeInitialState();

            // Both lists are fresh copies built by the getters.
            var eventArgs = new StateReceivedEventArgs
                            {
                                Achievements = Achievements,
                                EarnedAchievements = EarnedAchievements
                            };
            OnInitialStateReceived(eventArgs);
        }

        /// <summary>
        /// Saves the merged counts locally and sends every still-unacknowledged local queued event
        /// to the remote side again; acknowledgements later clear them from the local queue.
        /// </summary>
        private void SynchronizeInitialState()
        {
            m_localProvider.EventEntities = new List<EventEntity>(m_eventEntities);
            foreach (QueuedEvent eventLog in m_localProvider.QueuedEvents)
            {
                m_remoteProvider.AddQueuedEvent(eventLog);
            }
        }

        public class DuplicateAchievementIdException : Exception
        {
            public DuplicateAchievementIdException()
            {
            }
        }

        public class DuplicateEventStringException : Exception
        {
            public DuplicateEventStringException()
            {
            }
        }
    }
}
