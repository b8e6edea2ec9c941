/// <summary>
/// Marks the tutorial challenge available exactly while the recorder says it is not yet completed,
/// ignoring the id and level arguments.
/// </summary>
public class TutorialChallengeAvailabilityEvaluator : IAvailabilityEvaluator
{
    #region IAvailabilityEvaluator Members

    public bool IsAvailable
    {
        get;
        private set;
    }

    public void EvaluateAvailability(IMissionCompletionRecorder recorder, string id, int currentLevel)
    {
        IsAvailable = !recorder.IsTutorialChallengeCompleted;
    }

    #endregion
}
