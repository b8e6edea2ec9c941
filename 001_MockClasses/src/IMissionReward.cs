/// <summary>
/// Reward with a description string that takes effect when Apply is called.
/// </summary>
public interface IMissionReward
{
    string Description{ get; }
    void Apply();
}
