/// <summary>
/// Adds an unsigned count of cores, so the amount cannot be negative.
/// </summary>
public interface ICoreAdder
{
    void AddCores(uint cores);
}
