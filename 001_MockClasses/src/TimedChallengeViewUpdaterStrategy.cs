/*
 * Pushes a timed mission's state to a view updater: the mission icon, the seconds left on the
 * time-limit part, and the mission's goal progress ratio. Subclasses can override UpdateViewGoal
 * to report progress differently.
 */
using System;
using UnityEngine;

public class TimedChallengeViewUpdaterStrategy : IMissionViewUpdaterStrategy
{
    IMissionViewUpdater m_updater;
    IMissionPart m_timeLimit;

    public TimedChallengeViewUpdaterStrategy(IMissionViewUpdater updater, IMissionPart timeLimit)
    {
        m_updater = updater;
        m_timeLimit = timeLimit;
    }

    public void UpdateView(Mission challenge)
    {
        // With no updater the call does nothing.
        if(m_updater != null)
        {
            m_updater.Icon = challenge.Icon;
            m_updater.Time = GetRemainingTime();
            UpdateViewGoal(m_updater, challenge);
        }
    }

    protected virtual void UpdateViewGoal(IMissionViewUpdater updater, Mission challenge)
    {
        updater.Progress = challenge.GoalProgress.ProgressRatio;
    }

    float GetRemainingTime()
    {
        if(m_timeLimit == null)
            return 0;

        // Parts count in milliseconds. A Goal of 15000 with 4200 elapsed gives 10.8 seconds, and
        // the result turns negative once progress passes the goal.
        int timeRemaining = (m_timeLimit.Goal - m_timeLimit.CurrentProgress);
        float timeInSeconds = timeRemaining / 1000f;

        return timeInSeconds;
    }
}
