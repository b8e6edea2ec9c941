/// <summary>
/// Spends an unsigned count of cores, so the amount is never negative.
/// </summary>
public interface ICoreSpender
{
    void SpendCores(uint cores);
}
