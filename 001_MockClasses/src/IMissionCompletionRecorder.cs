/// <summary>
/// Records and looks up an integer completion level per challenge id, plus tutorial completion
/// status.
/// </summary>
public interface IMissionCompletionRecorder
{
    bool IsTutorialChallengeCompleted{ get; }
    void RecordChallengeCompletion(string id, int level);
    int GetChallengeCompletionLevel(string id);
}
