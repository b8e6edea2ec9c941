/// <summary>
/// Boost source with remaining amount, start and stop control, refilling and boost event
/// monitoring.
/// </summary>
public interface IBooster: IBoostRefiller, IBoostEventMonitor
{
    float BoostRemaining{ get; }
    void StartBoosting();
    void StopBoosting();
}
