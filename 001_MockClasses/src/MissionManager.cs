/*
 * Ties a mission picker to the running mission. The picker's new-mission events fill a ready list
 * that is deduplicated and announced whole. StartChallenge stops the picker, subscribes to the
 * chosen mission and starts it, and Update drives it each frame and refreshes its view. A
 * completion or failure ends the mission and is forwarded as manager events, with an extra event
 * for epic missions. Only completion removes the mission from the ready list, records its
 * completion level and offers its rewards. Start must be called again to receive new missions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Runs the challenge game: while started it takes the missions the picker finds within reach into
/// the ready list, it runs the one mission the player starts (frame by frame, through Update), and
/// when that mission ends it reports the outcome, records a completion and hands out its rewards.
/// Starting a mission stops receiving new ones until Start is called again.
/// </summary>
public class MissionManager
{
    public const string TUTORIAL_ID = "tutorial";
    public const string AUTODRIVE_ID = "autodrive";
    public const string BOOST_ID = "boost";
    public const string CRASH_ID = "crash";
    public const string DRIVE_DISTANCE_ID = "drive distance";
    public const string SHAKE_ID = "shake";
    public const string TARGET_SPEED_ID = "target speed";
    public const string DRIVE_INVERTED_ID = "drive inverted";
    public const string AUTODRIVE_INVERTED_ID = "autodrive inverted";

    public class Factory
    {
        /// <summary>
        /// Write-only; Build passes it on and the manager's constructor subscribes to it at once,
        /// so it must be set before Build.
        /// </summary>
        public IMissionPicker ChallengePicker { private get; set; }

        public MissionManager Build()
        {
            return new MissionManager(ChallengePicker);
        }
    }

    private readonly IMissionPicker m_picker;
    private readonly List<Mission> m_availableChallenges = new List<Mission>();

    private MissionManager(IMissionPicker picker)
    {
        m_picker = picker;
        // Subscribed for the manager's whole life; picker events reach AddChallengesToReadyQueue
        // and ProgressToNextMissionHasUpdated.
        m_picker.NewChallengesAreAvailable += HandleNewChallengesAreAvailable;
        m_picker.ProgressToNextChallengeHasUpdated += HandleProgressToNextChallengeHasUpdated;
    }

    public event EventHandler<ChallengeReadyEventArgs> MissionsAreReady;
    public event EventHandler<MissionCompletedEventArgs> MissionHasCompleted;
    public event EventHandler<ProgressUpdatedEventArgs> ConstraintHasUpdated;
    public event EventHandler<MissionFailedEventArgs> MissionHasFailed;
    public event EventHandler<MissionRewardEventArgs> RewardIsAvailable;
    public event EventHandler<ProgressUpdatedEventArgs> ProgressHasUpdated;
    public event EventHandler<MissionStartedEventArgs> MissionHasStarted;
    public event EventHandler<ProgressToNextChallengeUpdatedEventArgs> ProgressToNextMissionHasUpdated;
    public event EventHandler<MissionCompletedEventArgs> EpicMissionHasCompleted;
    public event EventHandler<MissionFailedEventArgs> EpicMissionHasFailed;
    public event EventHandler<EpicMissionPhasedEventArgs> EpicMissionHasPhased;
    public event EventHandler<MissionStartedEventArgs> EpicMissionHasStarted;

    public List<Mission> AvailableChallenges { get { return m_availableChallenges; } }
    public bool HasHadAnyChallenges { get; private set; }
    public Mission CurrentChallenge { get; private set; }
    public Mission TutorialChallenge { get { return m_picker.TutorialMission; } }

    public bool HasTutorialSavedAsCompleted
    {
        get { return TutorialChallenge != null && TutorialChallenge.IsSavedAsCompleted; }
    }

    /// <summary>
    /// True while receiving new challenges.
    /// </summary>
    public bool IsStarted { get; private set; }

    public bool HasStartedChallenge
    {
        // Stays true while the current mission is paused; it turns false once a completion or
        // failure clears CurrentChallenge.
        get { return CurrentChallenge != null && CurrentChallenge.IsStarted; }
    }

    public bool HasAvailableChallenges { get { return m_availableChallenges.Count > 0; } }
    public float ProgressToNextChallenge { get { return m_picker.ProgressToNextChallenge; } }

    public int SpheroModelNumber
    {
        get { return m_picker.SpheroModelNumber; }
        set { m_picker.SpheroModelNumber = value; }
    }

    public void Start()
    {
        if (IsStarted)
        {
            return;
        }

        IsStarted = true;
        // Start comes before Check, so the picker is running when it is first asked.
        m_picker.Start();
        m_picker.Check();
    }

    public void Stop()
    {
        if (!IsStarted)
        {
            return;
        }

        IsStarted = false;
        // Only the picker stops; a mission already running goes on.
        m_picker.Stop();
    }

    public void Update(float deltaTime)
    {
        // Kept in a local because the mission may complete or fail inside its Update, which clears
        // CurrentChallenge; the view is then still updated for it. While the mission is paused or
        // not started it does nothing, but the view still refreshes.
        Mission mission = CurrentChallenge;
        if (mission == null)
        {
            return;
        }

        mission.Update(deltaTime);
        UpdateView(mission);
    }

    /// <summary>
    /// A mission already running is stopped, unjudged, before the new one starts.
    /// </summary>
    public void StartChallenge(Mission challenge)
    {
        if (challenge == null)
        {
            return;
        }

        if (CurrentChallenge != null)
        {
            // Unsubscribed before it stops, so nothing from the old mission reaches the manager's
            // events.
            EndCurrentChallenge();
        }

        // Receiving new missions ends while one is played.
        Stop();
        CurrentChallenge = challenge;
        // Subscribed before Start, so anything the mission reports while starting is forwarded.
        RegisterMissionEvents(challenge);
        challenge.Start();
        UpdateView(challenge);

        var args = new MissionStartedEventArgs { Mission = challenge };
        // The epic event follows the general one with the same arguments.
        Raise(MissionHasStarted, args);
        if (challenge.IsEpic)
        {
            Raise(EpicMissionHasStarted, args);
        }
    }

    public void PauseCurrentChallenge()
    {
        if (CurrentChallenge != null)
        {
            CurrentChallenge.Pause();
        }
    }

    public void ResumeCurrentChallenge()
    {
        if (CurrentChallenge != null)
        {
            CurrentChallenge.Resume();
        }
    }

    /// <summary>
    /// Adds the missions not yet in the ready list, then announces the whole list.
    /// </summary>
    public void AddChallengesToReadyQueue(List<Mission> challenges)
    {
        foreach (var challenge in challenges)
        {
            // Contains skips missions already listed, so repeats from the picker add nothing.
            if (!m_availableChallenges.Contains(challenge))
            {
                m_availableChallenges.Add(challenge);
            }
        }

        if (m_availableChallenges.Count > 0)
        {
            // Once set, this flag is never cleared, even when the list empties.
            HasHadAnyChallenges = true;
        }

        // Raised even when nothing new was added, and with the live list rather than a copy.
        Raise(MissionsAreReady, new ChallengeReadyEventArgs { AvailableChallenges = m_availableChallenges });
    }

    private void UpdateView(Mission mission)
    {
        if (mission.ViewUpdaterStrategy != null)
        {
            mission.ViewUpdaterStrategy.UpdateView(mission);
        }
    }

    private void EndCurrentChallenge()
    {
        // Needs a current mission. Handlers are removed and CurrentChallenge cleared before Stop;
        // when called from a completion or failure the mission has already stopped itself, so this
        // Stop does nothing.
        Mission mission = CurrentChallenge;
        UnregisterMissionEvents(mission);
        CurrentChallenge = null;
        mission.Stop();
    }

    private void RegisterMissionEvents(Mission mission)
    {
        mission.ProgressUpdatedEvent += HandleProgressUpdated;
        mission.ConstraintUpdatedEvent += HandleConstraintUpdated;
        mission.CompletedEvent += HandleMissionCompleted;
        mission.FailedEvent += HandleMissionFailed;
    }

    private void UnregisterMissionEvents(Mission mission)
    {
        mission.ProgressUpdatedEvent -= HandleProgressUpdated;
        mission.ConstraintUpdatedEvent -= HandleConstraintUpdated;
        mission.CompletedEvent -= HandleMissionCompleted;
        mission.FailedEvent -= HandleMissionFailed;
    }

    private void HandleProgressUpdated(object sender, ProgressUpdatedEventArgs e)
    {
        Raise(ProgressHasUpdated, e);

        var epic = sender as EpicMission;
        // Raised on every progress update of an epic mission with a phase set, not only when the
        // phase changes.
        if (epic != null && epic.CurrentPhase != null)
        {
            Raise(EpicMissionHasPhased, new EpicMissionPhasedEventArgs { Mission = epic, Phase = epic.CurrentPhase });
        }
    }

    private void HandleConstraintUpdated(object sender, ProgressUpdatedEventArgs e)
    {
        Raise(ConstraintHasUpdated, e);
    }

    /// <summary>
    /// The completion is recorded before anyone hears of it, so availability already reflects it.
    /// </summary>
    private void HandleMissionCompleted(object sender, MissionCompletedEventArgs e)
    {
        Mission mission = e.Mission;
        // The view is refreshed before the mission is cleared, so it shows the final progress.
        UpdateView(mission);
        EndCurrentChallenge();
        // Only completion removes a mission from the ready list; a failed one stays listed.
        m_availableChallenges.Remove(mission);

        if (mission.CompletionRecorder != null)
        {
            mission.CompletionRecorder.RecordChallengeCompletion(mission.Id, mission.CompletionLevel);
        }

        Raise(MissionHasCompleted, e);
        if (mission.IsEpic)
        {
            Raise(EpicMissionHasCompleted, e);
        }

        // Every completion offers all three rewards; TrickReward may be null.
        Raise(RewardIsAvailable, new MissionRewardEventArgs
        {
            CoresReward = mission.CoresReward,
            ExperienceReward = mission.ExperienceReward,
            TrickReward = mission.TrickReward
        });
    }

    private void HandleMissionFailed(object sender, MissionFailedEventArgs e)
    {
        Mission mission = e.Mission;
        // Nothing is recorded and no reward is offered for a failure.
        EndCurrentChallenge();

        Raise(MissionHasFailed, e);
        if (mission.IsEpic)
        {
            Raise(EpicMissionHasFailed, e);
        }
    }

    private void HandleNewChallengesAreAvailable(object sender, ChallengesAvailableEventArgs e)
    {
        AddChallengesToReadyQueue(e.AvailableChallenges);
    }

    private void HandleProgressToNextChallengeHasUpdated(object sender, ProgressToNextChallengeUpdatedEventArgs e)
    {
        Raise(ProgressToNextMissionHasUpdated, e);
    }

    private void Raise<TArgs>(EventHandler<TArgs> handler, TArgs e) where TArgs : EventArgs
    {
        // The handler is passed by value, so the null check and the call use the same snapshot of
        // subscribers.
        if (handler != null)
        {
            handler(this, e);
        }
    }
}
