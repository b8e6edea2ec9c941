using System;

public interface INextChallengeProgressMonitor
{
    // Progess to the next challenge is a percentage of the shortest time
    // until the challenge that requires the lowest trust of its peers
    float ProgressToNextChallenge { get; }

    // each time a challenge is completed, we reevaluate the progress towards
    // completing the next challenge
    event EventHandler<ProgressToNextChallengeUpdatedEventArgs> ProgressToNextMissionHasUpdated;
}
