/*
 * Carries the achievement whose threshold was just reached when AchievementHasBeenEarned is
 * raised.
 */
using System;

namespace Achievements
{
    public class AchievementEarnedEventArgs : EventArgs
    {
        public Achievement Achievement;
    }
}
