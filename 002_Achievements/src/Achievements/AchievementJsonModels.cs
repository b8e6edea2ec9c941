/*
 * Data-transfer classes that Json.NET serializes and deserializes, with conversions to and from
 * the Achievement, EventEntity and QueuedEvent types. Each list model has a constructor from
 * domain objects, used for writing, and a GetList method, used for reading. GetList returns an
 * empty list when the array is missing. The parameterless constructors let Json.NET create
 * instances while deserializing.
 */
using System.Collections.Generic;

namespace Achievements
{
    /// <summary>
    /// The lowercase property names become the JSON keys when serialized.
    /// </summary>
    public class AchievementListJsonModel
    {
        public AchievementJsonModel[] achievements { get; set; }

        public AchievementListJsonModel()
        {
        }

        /// <summary>
        /// Each Achievement is copied field by field, with EventString written as eventType.
        /// </summary>
        public AchievementListJsonModel(List<Achievement> listOfAchievements)
        {
            var achievementJsonModels = new List<AchievementJsonModel>();
            foreach (Achievement achievement in listOfAchievements)
            {
                var achievementModel = new AchievementJsonModel()
                                      {
                                          badgeEtag = achievement.BadgeEtag,
                                          badgeUrl = achievement.BadgeUrl,
                                          description = achievement.Description,
                                          eventType = achievement.EventString,
                                          id = achievement.Id,
                                          message = achievement.Message,
                                          name = achievement.Name,
                                          points = achievement.Points,
                                          threshold = achievement.Threshold
                                      };
                achievementJsonModels.Add(achievementModel);
            }

            achievements = achievementJsonModels.ToArray();
        }

        /// <summary>
        /// Reverse of the constructor: name, id, eventType and threshold go to the Achievement
        /// constructor, and the rest are set as properties.
        /// </summary>
        public List<Achievement> GetList()
        {
            var list = new List<Achievement>();
            if (achievements != null)
            {
                foreach (AchievementJsonModel achievementModel in achievements)
                {
                    var achievement = new Achievement(achievementModel.name
                                                , achievementModel.id
                                                , achievementModel.eventType
                                                , achievementModel.threshold)
                                    {
                                        BadgeUrl = achievementModel.badgeUrl,
                                        BadgeEtag = achievementModel.badgeEtag,
                                        Description = achievementModel.description,
                                        Message = achievementModel.message,
                                        Points = achievementModel.points
                                    };
                    list.Add(achievement);
                }
            }
            return list;
        }
    }

    public class AchievementJsonModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public int points { get; set; }
        public string description { get; set; }
        public string message { get; set; }
        public string badgeUrl { get; set; }
        public string badgeEtag { get; set; }
        public string eventType { get; set; }
        public int threshold { get; set; }
    }

    /// <summary>
    /// Progress is stored as an array of objects with EventString and Count keys, a different shape
    /// from the "progress" name-to-count object that AsyncJsonProvider parses.
    /// </summary>
    public class ProgressEventListJsonModel
    {
        public ProgressEventJsonModel[] Progress { get; set; }

        public ProgressEventListJsonModel()
        {
        }

        /// <summary>
        /// A null list produces an empty array rather than a null one.
        /// </summary>
        public ProgressEventListJsonModel(List<EventEntity> progress)
        {
            var jsonModelList = new List<ProgressEventJsonModel>();
            if (progress != null)
            {
                foreach (EventEntity eventEntity in progress)
                {
                    jsonModelList.Add(new ProgressEventJsonModel(eventEntity));
                }
            }
            Progress = jsonModelList.ToArray();
        }

        public List<EventEntity> GetList()
        {
            var list = new List<EventEntity>();
            if (Progress != null)
            {
                foreach (ProgressEventJsonModel eventModel in Progress)
                {
                    var eventEntity = new EventEntity(eventModel.EventString, eventModel.Count);
                    list.Add(eventEntity);
                }
            }
            return list;
        }
    }

    public class ProgressEventJsonModel
    {
        public ProgressEventJsonModel()
        {
        }

        public ProgressEventJsonModel(EventEntity entity)
        {
            EventString = entity.EventString;
            Count = entity.EventCount;
        }

        public string EventString { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// QueuedEvent is serialized directly. It has only a constructor with parameters and private
    /// setters, so Json.NET builds each one through that constructor, matching parameter names to
    /// the JSON keys.
    /// </summary>
    public class QueuedEventsListJsonModel
    {
        public QueuedEvent[] QueuedEvents;

        public QueuedEventsListJsonModel()
        {
        }

        /// <summary>
        /// A null list throws here; LocalJsonProvider's setter returns before calling this with
        /// null.
        /// </summary>
        public QueuedEventsListJsonModel(List<QueuedEvent> events)
        {
            QueuedEvents = events.ToArray();
        }

        public List<QueuedEvent> GetList()
        {
            var list = new List<QueuedEvent>();
            if (QueuedEvents != null)
            {
                list.AddRange(QueuedEvents);
            }
            return list;
        }
    }
}
