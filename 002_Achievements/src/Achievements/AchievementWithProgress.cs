/*
 * A view model that pairs an achievement with its progress entity and derives the earned state,
 * display name and a progress fraction from them, treating a missing part as no progress.
 */
namespace Achievements
{
    public class AchievementWithProgress
    {
        public Achievement Achievement { get; set; }
        public EventEntity EventEntity { get; set; }

        /// <summary>
        /// Uses the same rule as AchievementControl.IsAchievementEarned: count at least threshold.
        /// </summary>
        public bool IsEarned
        {
            get
            {
                if (Achievement != null && EventEntity != null)
                {
                    return EventEntity.EventCount >= Achievement.Threshold;
                }
                return false;
            }
        }

        public string Name
        {
            get
            {
                if (Achievement != null)
                {
                    return Achievement.Name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Count divided by threshold, clamped to the range 0 to 1: count 3 with threshold 4 gives
        /// 0.75, count 10 gives 2.5 and so 1, and a negative count gives 0.
        /// </summary>
        public float Progress
        {
            get
            {
                if (CanGetProgress())
                {
                    float progress = (float)EventEntity.EventCount / Achievement.Threshold;
                    progress = (progress > 1) ? 1 : progress;
                    return (progress < 0) ? 0 : progress;
                }
                return 0;
            }
        }

        public int ProgressCount
        {
            get
            {
                if (EventEntity != null)
                {
                    return EventEntity.EventCount;
                }
                return 0;
            }
        }

        /// <summary>
        /// A threshold of 0 or less yields a progress of 0, which also avoids dividing by zero.
        /// </summary>
        private bool CanGetProgress()
        {
            return (Achievement != null && EventEntity != null && Achievement.Threshold > 0);
        }
    }
}
