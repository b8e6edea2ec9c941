using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A challenge made of parts: it succeeds when every goal is completed and fails as soon as any
/// constraint is completed (or FailChallenge is called). Modifiers change play while the mission
/// runs and decide nothing. The factory that builds a mission sets its texts, rewards, view
/// strategy and parameter drawers.
/// </summary>
public class Mission
{
    private readonly List<IMissionPart> m_goals = new List<IMissionPart>();
    private readonly List<IMissionPart> m_constraints = new List<IMissionPart>();
    private readonly List<IMissionPart> m_modifiers = new List<IMissionPart>();

    public Mission()
    {
        CanRestart = true;
    }

    #region Description

    public string Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string ExtraDescription { get; set; }
    public MissionIconId Icon { get; set; }
    public bool IsEpic { get; set; }
    public float XpLevel { get; set; }
    public int CompletionLevel { get; set; }
    public bool CanRestart { get; set; }

    /// <summary>
    /// Null means every model.
    /// </summary>
    public int[] CompatibleModelNumbers { get; set; }

    /// <summary>
    /// Resource path of the display this mission brings; empty or null for the shared display.
    /// </summary>
    public string MissionDisplayPath { get; set; }

    #endregion

    #region Set by the factory

    public IAvailabilityEvaluator AvailabilityEvaluator { get; set; }
    public IMissionCompletionRecorder CompletionRecorder { get; set; }
    public IMissionReward CoresReward { get; set; }
    public IMissionReward ExperienceReward { get; set; }
    public IMissionReward TrickReward { get; set; }
    public IMissionViewUpdaterStrategy ViewUpdaterStrategy { get; set; }
    public IMissionParameterDrawer SelectScreenParameterDrawer { get; set; }
    public IMissionParameterDrawer PauseScreenParameterDrawer { get; set; }

    #endregion

    #region State

    public bool IsStarted { get; private set; }
    public bool IsPaused { get; private set; }

    public IEnumerable<IMissionPart> Modifiers { get { return m_modifiers; } }

    /// <summary>
    /// All goals together, each counted up to its own goal.
    /// </summary>
    public ProgressStatus GoalProgress
    {
        get
        {
            int progress = 0;
            int goal = 0;
            foreach (var part in m_goals)
            {
                progress += Math.Min(Math.Max(part.CurrentProgress, 0), part.Goal);
                goal += part.Goal;
            }
            return new ProgressStatus(progress, goal);
        }
    }

    public bool IsAvailable
    {
        get
        {
            if (AvailabilityEvaluator == null || CompletionRecorder == null)
            {
                return true;
            }
            AvailabilityEvaluator.EvaluateAvailability(CompletionRecorder, Id, CompletionLevel);
            return AvailabilityEvaluator.IsAvailable;
        }
    }

    /// <summary>
    /// True once this mission's level (or a higher one) is recorded as completed.
    /// </summary>
    public bool IsSavedAsCompleted
    {
        get { return CompletionRecorder != null && CompletionRecorder.GetChallengeCompletionLevel(Id) >= CompletionLevel; }
    }

    #endregion

    public event EventHandler<ProgressUpdatedEventArgs> ProgressUpdatedEvent;
    public event EventHandler<ProgressUpdatedEventArgs> ConstraintUpdatedEvent;
    public event EventHandler<MissionCompletedEventArgs> CompletedEvent;
    public event EventHandler<MissionFailedEventArgs> FailedEvent;

    public bool IsCompatibleWithModelNumber(int modelNumber)
    {
        return CompatibleModelNumbers == null || Array.IndexOf(CompatibleModelNumbers, modelNumber) >= 0;
    }

    #region Parts

    public void AddGoal(IMissionPart part)
    {
        m_goals.Add(part);
        part.ProgressUpdatedEvent += HandleGoalProgressUpdated;
        part.CompletedEvent += HandleGoalCompleted;
    }

    public void AddConstraint(IMissionPart part)
    {
        m_constraints.Add(part);
        part.ProgressUpdatedEvent += HandleConstraintProgressUpdated;
        part.CompletedEvent += HandleConstraintCompleted;
    }

    public void AddModifier(IMissionPart part)
    {
        m_modifiers.Add(part);
    }

    private IEnumerable<IMissionPart> AllParts()
    {
        foreach (var part in m_modifiers)
        {
            yield return part;
        }
        foreach (var part in m_goals)
        {
            yield return part;
        }
        foreach (var part in m_constraints)
        {
            yield return part;
        }
    }

    #endregion

    #region Running

    /// <summary>
    /// Starts every part from scratch.
    /// </summary>
    public void Start()
    {
        if (IsStarted)
        {
            return;
        }

        IsStarted = true;
        IsPaused = false;
        foreach (var part in AllParts())
        {
            part.Start();
        }
        OnStart();
    }

    /// <summary>
    /// Stops every part without deciding the outcome.
    /// </summary>
    public void Stop()
    {
        if (!IsStarted)
        {
            return;
        }

        IsStarted = false;
        IsPaused = false;
        foreach (var part in AllParts())
        {
            part.Stop();
        }
        OnStop();
    }

    public void Pause()
    {
        if (!IsStarted || IsPaused)
        {
            return;
        }

        IsPaused = true;
        foreach (var part in AllParts())
        {
            part.Pause();
        }
    }

    public void Resume()
    {
        if (!IsStarted || !IsPaused)
        {
            return;
        }

        IsPaused = false;
        foreach (var part in AllParts())
        {
            part.Resume();
        }
    }

    /// <summary>
    /// Advances the parts by the frame time; nothing moves while paused. A part may end the
    /// mission during this call.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (!IsStarted || IsPaused)
        {
            return;
        }

        foreach (var part in new List<IMissionPart>(AllParts()))
        {
            if (!IsStarted)
            {
                return;
            }
            part.Update(deltaTime);
        }
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnStop()
    {
    }

    /// <summary>
    /// Ends the mission as failed, for the given reason (a localization key) and icon.
    /// </summary>
    public void FailChallenge(string msgKey, MissionIconId icon)
    {
        Stop();

        var handler = FailedEvent;
        if (handler != null)
        {
            handler(this, new MissionFailedEventArgs { Mission = this, Message = msgKey, Icon = icon });
        }
    }

    private void Complete()
    {
        Stop();

        var handler = CompletedEvent;
        if (handler != null)
        {
            handler(this, new MissionCompletedEventArgs { Mission = this });
        }
    }

    private void HandleGoalProgressUpdated(object sender, ProgressUpdatedEventArgs e)
    {
        var handler = ProgressUpdatedEvent;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    private void HandleConstraintProgressUpdated(object sender, ProgressUpdatedEventArgs e)
    {
        var handler = ConstraintUpdatedEvent;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    private void HandleGoalCompleted(object sender, PartCompletedEventArgs e)
    {
        if (!IsStarted)
        {
            return;
        }

        foreach (var goal in m_goals)
        {
            if (!goal.IsCompleted)
            {
                return;
            }
        }
        Complete();
    }

    private void HandleConstraintCompleted(object sender, PartCompletedEventArgs e)
    {
        if (!IsStarted)
        {
            return;
        }

        var constraint = (IMissionPart)sender;
        FailChallenge(constraint.CompletionMessageKey, constraint.Icon);
    }

    #endregion

    #region Views

    public void DrawToSelectParameterView(IChallengeParameterView view)
    {
        if (SelectScreenParameterDrawer != null)
        {
            SelectScreenParameterDrawer.DrawToParameterView(view);
        }
    }

    public void DrawToPauseParameterView(IChallengeParameterView view)
    {
        if (PauseScreenParameterDrawer != null)
        {
            PauseScreenParameterDrawer.DrawToParameterView(view);
        }
    }

    /// <summary>
    /// Spawns the mission's own display from its resource under the parent; returns null when the
    /// mission uses the shared display.
    /// </summary>
    public MissionDisplay SpawnMissionDisplay(Transform parent)
    {
        if (string.IsNullOrEmpty(MissionDisplayPath))
        {
            return null;
        }

        var prefab = Resources.Load<MissionDisplay>(MissionDisplayPath);
        if (prefab == null)
        {
            return null;
        }
        return UnityEngine.Object.Instantiate(prefab, parent);
    }

    #endregion
}
