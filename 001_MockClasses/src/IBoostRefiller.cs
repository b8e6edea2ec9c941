/// <summary>
/// Contract with a single method that refills boost and takes no arguments.
/// </summary>
public interface IBoostRefiller
{
    void RefillBoost();
}
