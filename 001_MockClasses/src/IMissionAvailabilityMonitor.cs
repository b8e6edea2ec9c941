/*
 * Adds the available missions, whether any exist, saved tutorial completion and a missions-ready
 * event to next-challenge progress monitoring.
 */
using System;
using System.Collections.Generic;

public interface IMissionAvailabilityMonitor : INextChallengeProgressMonitor
{
    List<Mission> AvailableChallenges{ get; }
    bool HasAvailableChallenges{ get; }
    bool HasTutorialSavedAsCompleted { get; }
    event EventHandler<ChallengeReadyEventArgs> MissionsAreReady;
}
