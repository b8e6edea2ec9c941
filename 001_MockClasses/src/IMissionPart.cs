/*
 * Mission part with an icon, display-name and completion-message keys, goal and progress,
 * start/stop/pause/resume control, a time-stepped Update, and progress and completion events,
 * which also draws itself to a part parameter view.
 */
using System;

public interface IMissionPart : IParameterViewDrawer
{
    MissionIconId Icon { get; }

    string DisplayNameKey { get; }

    string CompletionMessageKey { get; }

    ProgressStatus Progress{ get; }

    bool IsPaused { get; }

    /// <summary>
    /// Goal is the only settable member here, while CurrentProgress is read-only.
    /// </summary>
    int Goal { get; set; }

    int CurrentProgress { get; }

    bool IsStarted { get; }

    bool IsCompleted { get; }

    void Start();
    void Stop();
    void Pause();
    void Resume();
    void Update(float deltaTime);

    event EventHandler<ProgressUpdatedEventArgs> ProgressUpdatedEvent;
    event EventHandler<PartCompletedEventArgs> CompletedEvent;
}
