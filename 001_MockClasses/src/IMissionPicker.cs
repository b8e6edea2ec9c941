using System;
using System.Collections.Generic;

public interface IMissionPicker
{
    // new challenges are available after that users profile is parsed
    event EventHandler<ChallengesAvailableEventArgs> NewChallengesAreAvailable;

    // new challenge progress data is parsed from local data when user profile
    // is unpacked
    event EventHandler<ProgressToNextChallengeUpdatedEventArgs> ProgressToNextChallengeHasUpdated;

    // Progess to the next challenge is a percentage of the shortest time
    // until the challenge that requires the lowest trust of its peers
    float ProgressToNextChallenge { get; }

    // Missions available to the MissionPicker
    List<Mission> Missions { get; }

    // The Tutorial challenge is special, so we have a reference to it here
    Mission TutorialMission { get; }

    // This is set when the tutorial is started, so we can tell the challenges
    // what accessory to use when playing.
    int SpheroModelNumber{ get; set; }

    /// <summary>
    /// Check re-evaluates which challenges are available; Start and Stop bound the picker's
    /// activity.
    /// </summary>
    void Start();
    void Stop();
    void Check();
    /// <summary>
    /// Returns the most recently picked challenge.
    /// </summary>
    Mission GetLatestChallenge();
}
