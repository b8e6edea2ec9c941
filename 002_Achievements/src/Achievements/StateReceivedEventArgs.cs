/*
 * Carries the achievements and their earned subset, both fresh copies, assembled when
 * AchievementControl finishes loading initial state.
 */
using System;
using System.Collections.Generic;

namespace Achievements
{
    public class StateReceivedEventArgs : EventArgs
    {
        public List<Achievement> Achievements;
        public List<Achievement> EarnedAchievements;
    }
}
