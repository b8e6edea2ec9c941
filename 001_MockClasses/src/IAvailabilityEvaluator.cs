/// <summary>
/// Decides whether a mission may be offered, from the completion levels recorded so far.
/// </summary>
public interface IAvailabilityEvaluator
{
    bool IsAvailable { get; }
    void EvaluateAvailability(IMissionCompletionRecorder recorder, string id, int currentLevel);
}
