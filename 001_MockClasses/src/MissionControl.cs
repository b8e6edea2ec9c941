/*
 * Fronts a MissionManager for the rest of the app. Its properties and commands forward to the
 * manager, and when no manager is assigned they return defaults or do nothing. Each manager event
 * is caught by a private handler and raised again from this object's own event, with this object
 * as sender. Failed and completed missions are also logged to analytics first. Update advances the
 * manager once per frame. The MissionManager setter must run before StartReceivingChallenges or
 * any other command has an effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionControl : LazySingletonBehaviour<MissionControl>, IMissionAvailabilityMonitor, INextChallengeProgressMonitor
{
    /// <summary>
    /// Backing field that is written only through the MissionManager setter, which also attaches
    /// this object's handlers to the manager.
    /// </summary>
    private MissionManager m_challengeManager;

    public List<Mission> AvailableChallenges
    {
        // With no manager this returns a new empty list on every call, so callers can iterate
        // without a null check, but adding to that list changes nothing held elsewhere.
        get { return MissionManager != null ?  MissionManager.AvailableChallenges : new List<Mission>();  }
    }

    public bool HasHadAnyChallenges
    {
        // The && short-circuits, so the manager is only read once it is known to be non-null, and
        // the result is false when none is assigned.
        get { return MissionManager != null && MissionManager.HasHadAnyChallenges;  }
    }

    public Mission CurrentMission
    {
        get { return MissionManager != null ? MissionManager.CurrentChallenge : null; }
    }

    public Mission TutorialChallenge {
        get { return MissionManager != null ? MissionManager.TutorialChallenge : null;  }
    }

    public bool HasTutorialSavedAsCompleted {
        get { return MissionManager != null && MissionManager.HasTutorialSavedAsCompleted; }
    }

    public bool IsStarted    {
        get { return MissionManager != null && MissionManager.IsStarted;    }
    }

    public bool HasStartedChallenge {
        get { return (MissionManager != null) && MissionManager.HasStartedChallenge;  }
    }

    public bool HasAvailableChallenges
    {
        get { return MissionManager != null && MissionManager.HasAvailableChallenges;  }
    }

    public float ProgressToNextChallenge
    {
        // Reports 0 progress when no manager is assigned.
        get { return MissionManager != null ? MissionManager.ProgressToNextChallenge : 0;  }
    }

    /// <summary>
    /// Plain auto-property that nothing in this class reads or sets.
    /// </summary>
    public IMissionViewMonitor ChallengeViewMonitor { get; set; }

    /// <summary>
    /// The getter is private, so outside code can assign a manager but cannot read it back. All
    /// reads go through the forwarding members below.
    /// </summary>
    public MissionManager MissionManager
    {
        private get { return m_challengeManager; }
        set
        {
            m_challengeManager = value;

            // Assigning null only clears the reference and skips subscription.
            if (m_challengeManager != null)
            {
                // Each manager event is routed to a handler here that raises the matching event of
                // this class, so listeners subscribe to MissionControl rather than to the manager.
                MissionManager.MissionsAreReady += HandleMissionReadyEvent;
                MissionManager.MissionHasCompleted += HandleCompletedEvent;
                MissionManager.ConstraintHasUpdated += HandleConstraintUpdatedEvent;
                MissionManager.MissionHasFailed += HandleFailedEvent;
                MissionManager.RewardIsAvailable += HandleRewardEvent;
                MissionManager.ProgressHasUpdated += HandleProgressUpdatedEvent;
                MissionManager.MissionHasStarted += HandleMissionStartedEvent;
                MissionManager.ProgressToNextMissionHasUpdated += HandleProgressToNextMissionHasUpdated;
                MissionManager.EpicMissionHasCompleted += HandleEpicMissionHasCompleted;
                MissionManager.EpicMissionHasFailed += HandleEpicMissionHasFailed;
                MissionManager.EpicMissionHasPhased += HandleEpicMissionHasPhased;
                MissionManager.EpicMissionHasStarted += HandleEpicMissionHasStarted;
            }
        }
    }

    /// <summary>
    /// The epic-mission handlers forward straight to their On methods, without the analytics
    /// logging that ordinary failure and completion get.
    /// </summary>
    private void HandleEpicMissionHasStarted(object sender, MissionStartedEventArgs e)
    {
        OnEpicMissionHasStarted(e);
    }

    private void HandleEpicMissionHasPhased(object sender, EpicMissionPhasedEventArgs e)
    {
        OnEpicMissionHasPhased(e);
    }

    private void HandleEpicMissionHasFailed(object sender, MissionFailedEventArgs e)
    {
        OnEpicMissionHasFailed(e);
    }

    private void HandleEpicMissionHasCompleted(object sender, MissionCompletedEventArgs e)
    {
        OnEpicMissionHasCompleted(e);
    }

    public int SpheroModelNumber
    {
        get { return MissionManager != null ? MissionManager.SpheroModelNumber : 0; }
        // The getter falls back to 0, but the setter writes straight through, so it needs a
        // manager to be assigned first.
        set { MissionManager.SpheroModelNumber = value; }
    }

    /// <summary>
    /// Events re-raised from this object, with this instance as sender, whenever the corresponding
    /// manager event fires.
    /// </summary>
    public event EventHandler<ProgressUpdatedEventArgs> ProgressHasUpdated;
    public event EventHandler<MissionFailedEventArgs> ChallengeHasFailed;
    public event EventHandler<ProgressUpdatedEventArgs> ConstraintHasUpdated;
    public event EventHandler<MissionCompletedEventArgs> ChallengeHasCompleted;
    public event EventHandler<MissionRewardEventArgs> RewardIsAvailable;
    public event EventHandler<ChallengeReadyEventArgs> MissionsAreReady;
    public event EventHandler<MissionStartedEventArgs> MissionHasStarted;
    public event EventHandler<MissionStartedEventArgs> EpicMissionHasStarted;
    public event EventHandler<EpicMissionPhasedEventArgs> EpicMissionHasPhased;
    public event EventHandler<MissionCompletedEventArgs> EpicMissionHasCompleted;
    public event EventHandler<MissionFailedEventArgs> EpicMissionHasFailed;

    public event EventHandler<ProgressToNextChallengeUpdatedEventArgs> ProgressToNextMissionHasUpdated;

    private void HandleProgressUpdatedEvent(object sender, ProgressUpdatedEventArgs e)
    {
        OnProgressUpdatedEvent(e);
    }

    private void HandleRewardEvent(object sender, MissionRewardEventArgs e)
    {
        OnRewardEvent(e); 
    }

    /// <summary>
    /// Logging happens before listeners are notified, so the metric is recorded even if a listener
    /// throws.
    /// </summary>
    private void HandleFailedEvent(object sender, MissionFailedEventArgs e)
    {
        // analytics log
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            Dictionary<string, string> metric = new Dictionary<string, string>();
            metric.Add("Name", e.Mission.Id);
            // Combines id and completion level; for example, id "m1" with level 2 yields "m1:2".
            metric.Add("NameLevel", e.Mission.Id + ":" + e.Mission.CompletionLevel.ToString());
            app.AnalyticsControl.Log("MissionFailed", metric, false);
        }
        
        OnFailedEvent(e);
    }

    private void HandleConstraintUpdatedEvent(object sender, ProgressUpdatedEventArgs e)
    {
        OnConstraintUpdatedEvent(e);
    }

    /// <summary>
    /// Mirrors HandleFailedEvent, except that it logs "MissionSuccess" before re-raising.
    /// </summary>
    private void HandleCompletedEvent(object sender, MissionCompletedEventArgs e)
    {
        // analytics log
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            Dictionary<string, string> metric = new Dictionary<string, string>();
            metric.Add("Name", e.Mission.Id);
            metric.Add("NameLevel", e.Mission.Id + ":" + e.Mission.CompletionLevel.ToString());
            app.AnalyticsControl.Log("MissionSuccess", metric, false);
        }

        OnCompletedEvent(e);
    }

    private void HandleMissionReadyEvent(object sender, ChallengeReadyEventArgs e)
    {
        OnMissionReadyEvent(e);
    }

    private void HandleMissionStartedEvent(object sender, MissionStartedEventArgs e)
    {
        OnMissionStartedEvent(e);
    }

    private void HandleProgressToNextMissionHasUpdated(object sender, ProgressToNextChallengeUpdatedEventArgs e)
    {
        OnProgressToNextChallengeHasUpdated(e);
    }

    protected virtual void OnProgressUpdatedEvent(ProgressUpdatedEventArgs e)
    {
        // Copying the delegate into a local before the null check means a listener removed between
        // the check and the call cannot cause a null invocation.
        var eventHandler = ProgressHasUpdated;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnFailedEvent(MissionFailedEventArgs e)
    {
        var eventHandler = ChallengeHasFailed;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnConstraintUpdatedEvent(ProgressUpdatedEventArgs e)
    {
        var eventHandler = ConstraintHasUpdated;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnCompletedEvent(MissionCompletedEventArgs e)
    {
        var eventHandler = ChallengeHasCompleted;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnRewardEvent(MissionRewardEventArgs e)
    {
        var eventHandler = RewardIsAvailable;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnMissionReadyEvent(ChallengeReadyEventArgs e)
    {
        var eventHandler = MissionsAreReady;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnMissionStartedEvent(MissionStartedEventArgs e)
    {
        var eventHandler = MissionHasStarted;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    /// <summary>
    /// Unlike the other raisers, this one is private and not virtual, so subclasses cannot override
    /// it.
    /// </summary>
    private void OnProgressToNextChallengeHasUpdated(ProgressToNextChallengeUpdatedEventArgs e)
    {
        var eventHandler = ProgressToNextMissionHasUpdated;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnEpicMissionHasStarted(MissionStartedEventArgs e)
    {
        var eventHandler = EpicMissionHasStarted;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnEpicMissionHasPhased(EpicMissionPhasedEventArgs e)
    {
        var eventHandler = EpicMissionHasPhased;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnEpicMissionHasCompleted(MissionCompletedEventArgs e)
    {
        var eventHandler = EpicMissionHasCompleted;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    protected virtual void OnEpicMissionHasFailed(MissionFailedEventArgs e)
    {
        var eventHandler = EpicMissionHasFailed;

        if (eventHandler != null)
        {
            eventHandler(this, e);
        }
    }

    private void Awake()
    {
        // Keeps the object, and with it the manager reference and event subscriptions, alive
        // across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (MissionManager != null)
        {
            // The manager advances only through this per-frame call, receiving the elapsed frame
            // time in seconds. Without a manager nothing ticks.
            MissionManager.Update(Time.deltaTime);
        }
    }

    public override void OnDestroy()
    {
        // Runs the base teardown first, then stops the manager before detaching handlers, so no
        // further mission activity is driven through this object.
        base.OnDestroy();

        if (MissionManager == null)
        {
            return;
        }

        MissionManager.Stop();
        MissionManager.MissionsAreReady -= HandleMissionReadyEvent;
        MissionManager.MissionHasCompleted -= HandleCompletedEvent;
        MissionManager.ConstraintHasUpdated -= HandleConstraintUpdatedEvent;
        MissionManager.MissionHasFailed -= HandleFailedEvent;
        MissionManager.RewardIsAvailable -= HandleRewardEvent;
        MissionManager.ProgressHasUpdated -= HandleProgressUpdatedEvent;
        MissionManager.EpicMissionHasCompleted -= HandleEpicMissionHasCompleted;
        MissionManager.EpicMissionHasFailed -= HandleEpicMissionHasFailed;
        MissionManager.EpicMissionHasPhased -= HandleEpicMissionHasPhased;
        MissionManager.EpicMissionHasStarted -= HandleEpicMissionHasStarted;
        // Goes through the setter, which with null performs no subscription.
        MissionManager = null;
    }

    /// <summary>
    /// This and the following commands return silently when no manager is assigned, so callers get
    /// no error if they run before the MissionManager setter.
    /// </summary>
    public void StartReceivingChallenges()
    {
        if (MissionManager == null)
        {
            return;
        }

        MissionManager.Start();
    }

    public void StopReceivingChallenges()
    {
        if (MissionManager == null)
        {
            return;
        }

        MissionManager.Stop();
    }

    public void StartChallenge(Mission challenge)
    {
        if (MissionManager == null)
        {
            return;
        }

        MissionManager.StartChallenge(challenge);
    }

    public void PauseCurrentChallenge()
    {
        if (MissionManager == null)
        {
            return;
        }

        MissionManager.PauseCurrentChallenge();
    }

    public void ResumeCurrentChallenge()
    {
        if (MissionManager == null)
        {
            return;
        }

        MissionManager.ResumeCurrentChallenge();
    }

    public void AddChallengesToReadyQueue(List<Mission> challenges)
    {
        // Same guard as the other commands, written as a positive check; the list is handed over
        // unchanged.
        if (MissionManager != null)
        {
            MissionManager.AddChallengesToReadyQueue(challenges);
        }
    }
}
