/// <summary>
/// Holds a core balance: reports it, and adds and spends cores.
/// </summary>
public interface ICoresUser : ICoresMonitor, ICoreSpender, ICoreAdder
{
}
