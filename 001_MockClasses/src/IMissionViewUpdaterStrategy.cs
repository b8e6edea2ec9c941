/// <summary>
/// Strategy that updates a view from the state of a given Mission.
/// </summary>
public interface IMissionViewUpdaterStrategy
{
    void UpdateView(Mission challenge);
}
