/*
 * Stores achievements, progress counts and queued events as three JSON strings in an
 * ILocalJsonSource, converting through the list models in AchievementJsonModels. Every getter
 * deserializes afresh, so each read returns new objects, and changes to them are kept only when
 * assigned back through a setter. AddQueuedEvent and ClearQueuedEvent read the whole queue, change
 * it and write it all back.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Achievements
{
    public class LocalJsonProvider : ISyncronousProvider
    {
        private readonly ILocalJsonSource m_source;

        public LocalJsonProvider(ILocalJsonSource localSource)
        {
            m_source = localSource;
        }

        /// <summary>
        /// A null string or a null deserialized model gives an empty list.
        /// </summary>
        public List<Achievement> Achievements
        {
            get
            {
                var returnList = new List<Achievement>();

                if (m_source != null && m_source.AchievementsJson != null)
                {
                    var model = JsonConvert.DeserializeObject<AchievementListJsonModel>(m_source.AchievementsJson);
                    if (model != null)
                    {
                        return model.GetList();
                    }
                }
                return returnList;
            }
            set
            {
                // A null value leaves the stored JSON unchanged.
                if (value != null)
                {
                    var model = new AchievementListJsonModel(value);
                    string jsonString = JsonConvert.SerializeObject(model);
                    m_source.AchievementsJson = jsonString;
                }
            }
        }

        public List<EventEntity> EventEntities
        {
            get
            {
                var returnList = new List<EventEntity>();
                if (m_source.ProgressJson != null)
                {
                    var model = JsonConvert.DeserializeObject<ProgressEventListJsonModel>(m_source.ProgressJson);
                    if (model != null)
                    {
                        return model.GetList();
                    }
                }
                return returnList;
            }
            set
            {
                // A null value stores an empty Progress array, through the model constructor.
                var model = new ProgressEventListJsonModel(value);
                string jsonString = JsonConvert.SerializeObject(model);
                m_source.ProgressJson = jsonString;
            }
        }

        public List<QueuedEvent> QueuedEvents
        {
            get
            {
                var returnList = new List<QueuedEvent>();
                if (m_source.QueuedEventsJson != null)
                {
                    var model = JsonConvert.DeserializeObject<QueuedEventsListJsonModel>(m_source.QueuedEventsJson);
                    if (model != null)
                    {
                        return model.GetList();
                    }
                }
                return returnList;
            }
            // The setter is private, so the queue changes only through AddQueuedEvent and
            // ClearQueuedEvent.
            private set
            {
                if (value == null)
                {
                    return;
                }
                var model = new QueuedEventsListJsonModel(value);
                string jsonString = JsonConvert.SerializeObject(model);
                m_source.QueuedEventsJson = jsonString;
            }
        }

        public void AddQueuedEvent(QueuedEvent log)
        {
            if (log == null)
            {
                return;
            }

            List<QueuedEvent> logs = QueuedEvents;
            // Comparison is by value, so an event with the same GUID, string and number is stored
            // only once.
            if (!logs.Contains(log))
            {
                logs.Add(log);
                QueuedEvents = logs;
            }
        }

        public void ClearQueuedEvent(QueuedEvent log)
        {
            if (log == null)
            {
                return;
            }
            List<QueuedEvent> logs = QueuedEvents;
            // Removes the first equal entry; when none matches, nothing is written.
            if (logs.Contains(log))
            {
                logs.Remove(log);
                QueuedEvents = logs;
            }
        }
    }
}
