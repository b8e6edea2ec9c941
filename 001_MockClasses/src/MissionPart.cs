using System;

/// <summary>
/// Base of every goal, constraint and modifier of a mission. A part counts CurrentProgress toward
/// Goal while it is started and not paused; CheckProgress reports the progress and completes the
/// part once the goal is reached.
/// </summary>
public abstract class MissionPart : IMissionPart
{
    public MissionIconId Icon { get; protected set; }

    public string DisplayNameKey { get; protected set; }

    public string CompletionMessageKey { get; protected set; }

    public ProgressStatus Progress
    {
        get { return new ProgressStatus(CurrentProgress, Goal); }
    }

    public bool IsPaused { get; private set; }

    public int Goal { get; set; }

    public int CurrentProgress { get; protected set; }

    public bool IsStarted { get; private set; }

    public bool IsCompleted { get; private set; }

    public event EventHandler<ProgressUpdatedEventArgs> ProgressUpdatedEvent;
    public event EventHandler<PartCompletedEventArgs> CompletedEvent;

    /// <summary>
    /// Starting begins from scratch: progress and completion are cleared.
    /// </summary>
    public void Start()
    {
        if (IsStarted)
        {
            return;
        }

        CurrentProgress = 0;
        IsCompleted = false;
        IsPaused = false;
        IsStarted = true;
        OnStart();
    }

    public void Stop()
    {
        if (!IsStarted)
        {
            return;
        }

        IsStarted = false;
        IsPaused = false;
        OnStop();
    }

    public void Pause()
    {
        if (!IsStarted || IsPaused)
        {
            return;
        }

        IsPaused = true;
        OnPause();
    }

    public void Resume()
    {
        if (!IsStarted || !IsPaused)
        {
            return;
        }

        IsPaused = false;
        OnResume();
    }

    public abstract void Update(float deltaTime);

    public abstract void DrawToParameterView(IChallengePartParameterView view);

    protected abstract void OnStart();

    protected abstract void OnStop();

    protected virtual void OnPause()
    {
    }

    protected virtual void OnResume()
    {
    }

    /// <summary>
    /// Reports the progress, and completes the part the first time CurrentProgress reaches Goal.
    /// IsCompleted is already set when the progress is reported.
    /// </summary>
    protected void CheckProgress()
    {
        bool completesNow = !IsCompleted && CurrentProgress >= Goal;
        if (completesNow)
        {
            IsCompleted = true;
        }

        var progressHandler = ProgressUpdatedEvent;
        if (progressHandler != null)
        {
            progressHandler(this, new ProgressUpdatedEventArgs { Goal = Goal, CurrentProgress = CurrentProgress });
        }

        var completedHandler = CompletedEvent;
        if (completesNow && completedHandler != null)
        {
            completedHandler(this, new PartCompletedEventArgs());
        }
    }
}
