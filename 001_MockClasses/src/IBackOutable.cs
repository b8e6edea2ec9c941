/// <summary>
/// A back-button action; BackButtonStateManager enables only those of its current state.
/// </summary>
public interface IBackOutable
{
    BackButtonState State { get; }
    void SetEnabled(bool yes);
}
