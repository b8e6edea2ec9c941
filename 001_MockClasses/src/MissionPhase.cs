/// <summary>
/// One step of an epic mission: the mission to play and the comic shown with it.
/// </summary>
public class MissionPhase
{
    public Mission Mission { get; set; }
    public string Comic { get; set; }

    public MissionIconId Icon
    {
        get { return Mission.Icon; }
    }
}
