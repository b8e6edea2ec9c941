/*
 * Carries the achievement list sent with AchievementsReceived by both the remote provider and
 * AchievementControl.
 */
using System;
using System.Collections.Generic;

namespace Achievements
{
    public class AchievementsReceivedEventArgs : EventArgs
    {
        public List<Achievement> Achievements { get; set; }
    }
}
