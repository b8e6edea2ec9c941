/*
 * Like the timed strategy, this sets the mission icon and the seconds left from a time-limit part.
 * It takes progress from a separately supplied goal part instead of the mission's own goal
 * progress.
 */
using System;
using UnityEngine;

public class TimedChallengeWithSpecializedGoalViewUpdaterStrategy : IMissionViewUpdaterStrategy
{
    IMissionViewUpdater m_updater;
    IMissionPart m_goal;
    IMissionPart m_timeLimit;

    public TimedChallengeWithSpecializedGoalViewUpdaterStrategy(IMissionViewUpdater updater, IMissionPart goal, IMissionPart timeLimit)
    {
        m_updater = updater;
        m_goal = goal;
        m_timeLimit = timeLimit;
    }

    public void UpdateView(Mission challenge)
    {
        m_updater.Icon = challenge.Icon;
        m_updater.Time = GetRemainingTime();
        UpdateViewGoal(m_updater, challenge, m_goal);
    }

    protected virtual void UpdateViewGoal(IMissionViewUpdater updater, Mission challenge, IMissionPart goal)
    {
        // Progress is current over goal. 3000 of 10000 gives 0.3, and a zero goal gives 0 instead
        // of dividing by zero.
        updater.Progress = goal.Goal != 0 ? (float)goal.CurrentProgress / (float)goal.Goal : 0;
    }

    float GetRemainingTime()
    {
        if(m_timeLimit == null)
            return 0;

        // Both values are in milliseconds. A Goal of 15000 with 6000 elapsed shows 9 seconds
        // remaining.
        int timeRemaining = (m_timeLimit.Goal - m_timeLimit.CurrentProgress);
        float timeInSeconds = timeRemaining / 1000f;

        return timeInSeconds;
    }
}
