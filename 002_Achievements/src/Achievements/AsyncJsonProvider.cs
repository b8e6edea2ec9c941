/*
 * Turns JSON pushed by an IAsyncJsonSource into achievement and progress lists and re-raises the
 * source's events with those typed lists. Requests go straight to the source, and the answer
 * arrives later through the source events the constructor subscribes to. Each handler parses the
 * JSON into cached lists before raising AchievementsReceived or EventEntitiesReceived. Queued
 * events pass straight through to the source, and acknowledgements and failures are forwarded
 * unchanged. The getters return copies of the cached lists.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Achievements
{
    public class AsyncJsonProvider : IAsyncProvider
    {
        public event EventHandler<AchievementsReceivedEventArgs> AchievementsReceived;
        public event EventHandler<EventEntitiesReceivedEventArgs> EventEntitiesReceived;
        public event EventHandler<QueuedEventAcknowledgedEventArgs> QueuedEventAcknowledged;
        public event EventHandler<RequestFailedEventArgs> RequestFailed;

        private readonly IAsyncJsonSource m_jsonSource;
        /// <summary>
        /// Rebuilt on each SetAchievements call.
        /// </summary>
        private List<Achievement> m_achievements = new List<Achievement>();
        private readonly List<EventEntity> m_events = new List<EventEntity>();

        public AsyncJsonProvider(IAsyncJsonSource jsonSource)
        {
            m_jsonSource = jsonSource;
            m_jsonSource.AchievementJsonIsAvailable += HandleAchievementJsonIsAvailable;
            m_jsonSource.ProgressJsonIsAvailable += HandleProgressJsonIsAvailable;
            m_jsonSource.QueuedEventAcknowledged += HandleEventLogAcknowledged;
            m_jsonSource.RequestFailed += HandleRequestFailed;
        }

        public List<Achievement> Achievements
        {
            get
            {
                return new List<Achievement>(m_achievements);
            }
        }

        public List<EventEntity> EventEntities
        {
            get
            {
                return new List<EventEntity>(m_events);
            }
        }

        public void AddAchievement(Achievement achievement)
        {
            m_achievements.Add(achievement);
        }

        /// <summary>
        /// The cache is cleared first, so a null string or a document without achievements leaves
        /// it empty. Keys map through AchievementJsonModel, with eventType becoming the event
        /// string.
        /// </summary>
        public void SetAchievements(string achievementsJson)
        {
            m_achievements.Clear();
            if (achievementsJson == null)
            {
                return;
            }
            var achievementListJsonModel = JsonConvert.DeserializeObject<AchievementListJsonModel>(achievementsJson);

            if (achievementListJsonModel != null && achievementListJsonModel.achievements != null)
            {
                foreach (AchievementJsonModel achievementJsonModel in achievementListJsonModel.achievements)
                {
                    var achievement = new Achievement(achievementJsonModel.name
                                                    , achievementJsonModel.id
                                                    , achievementJsonModel.eventType
                                                    , achievementJsonModel.threshold)
                                    {
                                        BadgeUrl = achievementJsonModel.badgeUrl,
                                        BadgeEtag = achievementJsonModel.badgeEtag,
                                        Description = achievementJsonModel.description,
                                        Message = achievementJsonModel.message,
                                        Points = achievementJsonModel.points
                                    };
                    AddAchievement(achievement);
                }
            }
        }

        /// <summary>
        /// Expects an object whose "progress" member maps event strings to counts; for example
        /// {"progress":{"x":3}} yields one entity "x" with count 3, each value cast to int. A null
        /// string keeps the cached entities.
        /// </summary>
        public void SetEventProgress(string json)
        {
            if (json == null)
            {
                return;
            }

            JObject loadedDataObject = JObject.Parse(json);
            // The cache is cleared only after parsing succeeds, so malformed JSON throws with the
            // old entities still cached.
            m_events.Clear();
            JToken progressToken = loadedDataObject["progress"];
            // Each child is cast to JProperty, so "progress" must be a JSON object, not an array.
            foreach (JProperty progressEvent in progressToken)
            {
                string eventString = progressEvent.Name;
                var count = (int)progressEvent.Value;

                var eventEntity = new EventEntity(eventString, count);
                // Earlier progress is cleared above, so each successful fetch replaces the entities.
                AddEventEntity(eventEntity);
            }

        }

        public void AddEventEntity(EventEntity eventEntity)
        {
            m_events.Add(eventEntity);
        }

        public void RequestAchivementList()
        {
            m_jsonSource.RequestAchievementJson();
        }

        public void RequestProgress()
        {
            m_jsonSource.RequestProgressJson();
        }

        protected virtual void OnEventEntitiesReceived(EventEntitiesReceivedEventArgs e)
        {
            EventHandler<EventEntitiesReceivedEventArgs> handler = EventEntitiesReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnAchievementsReceived(AchievementsReceivedEventArgs e)
        {
            EventHandler<AchievementsReceivedEventArgs> handler = AchievementsReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region Event Handling

        private void HandleAchievementJsonIsAvailable(object sender, JsonIsAvailableEventArgs e)
        {
            // Skipped when e or its Json is null, so the cached list is kept.
            if (e != null && e.Json != null)
            {
                SetAchievements(e.Json);
                var eventArgs = new AchievementsReceivedEventArgs
                                {
                                    Achievements = Achievements
                                };
                OnAchievementsReceived(eventArgs);
            }

        }

        /// <summary>
        /// Unlike the achievement handler, this raises EventEntitiesReceived even when no JSON
        /// came, passing the cached entities, so AchievementControl's initial-state chain still
        /// completes.
        /// </summary>
        private void HandleProgressJsonIsAvailable(object sender, JsonIsAvailableEventArgs e)
        {
            if (e != null && e.Json != null)
            {

                SetEventProgress(e.Json);
            }

            var eventArgs = new EventEntitiesReceivedEventArgs
                            {
                                EventEntities = EventEntities
                            };
            OnEventEntitiesReceived(eventArgs);
        }

        private void HandleEventLogAcknowledged(object sender, QueuedEventAcknowledgedEventArgs e)
        {
            OnEventLogAcknowledged(e);
        }

        private void OnEventLogAcknowledged(QueuedEventAcknowledgedEventArgs e)
        {
            EventHandler<QueuedEventAcknowledgedEventArgs> handler = QueuedEventAcknowledged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Queued events are not cached here; the source holds them until it acknowledges them.
        /// </summary>
        public void AddQueuedEvent(QueuedEvent log)
        {
            m_jsonSource.AddQueuedEvent(log);
        }

        /// <summary>
        /// Forwarded so AchievementControl's FetchInitialState can stop waiting and assemble its
        /// state.
        /// </summary>
        private void HandleRequestFailed(object sender, RequestFailedEventArgs e)
        {
            OnRequestFailed(e);
        }

        private void OnRequestFailed(RequestFailedEventArgs e)
        {
            EventHandler<RequestFailedEventArgs> handler = RequestFailed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Event Handling
    }
}
