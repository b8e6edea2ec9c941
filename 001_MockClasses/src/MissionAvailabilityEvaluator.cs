/// <summary>
/// The default rule: a mission level is offered once the level below it has been completed and it
/// has not been completed itself, so level 1 is open from the start and each level opens the next.
/// </summary>
public class MissionAvailabilityEvaluator : IAvailabilityEvaluator
{
    public bool IsAvailable { get; private set; }

    public void EvaluateAvailability(IMissionCompletionRecorder recorder, string id, int currentLevel)
    {
        IsAvailable = recorder.GetChallengeCompletionLevel(id) == currentLevel - 1;
    }
}
