using System;

/// <summary>
/// An active condition - see ConditionalActivation to test if something is truly
/// active.
/// </summary>
public interface IActivatedCondition
{
    /// <summary>
    /// Polled by ConditionalActivation when it recomputes the combined state.
    /// </summary>
    bool Active();
    event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;
    string Name { get; }
}

public class ActiveConditionChangedEvent : EventArgs
{
    /// <summary>
    /// The value reported at the time of the event. Handlers treat false as an immediate
    /// deactivation.
    /// </summary>
    public readonly bool Active;

    public ActiveConditionChangedEvent(bool active)
    {
        Active = active;
    }
}
