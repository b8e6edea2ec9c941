/// <summary>
/// Builds the same drive-distance mission as its base, then adds a modifier that inverts the
/// controls. Both axes are inverted by default, and either flag can be changed before the mission
/// is built.
/// </summary>
public class DriveInvertedMissionFactory : DriveDistanceMissionFactory
{
    private InvertControlsMissionPart m_modifier;

    public DriveInvertedMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
        : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        InvertVertically = true;
        InvertHorizontally = true;
    }

    public bool InvertVertically { get; set; }
    public bool InvertHorizontally { get; set; }

    protected override void InitializeMission(Mission challenge)
    {
        // The base runs first so goal, constraint and description are in place before the modifier
        // is added.
        base.InitializeMission(challenge);
        AddModifier(challenge, InvertHorizontally, InvertVertically);
    }

    private void AddModifier(Mission challenge, bool invertHorizontally, bool invertVertically)
    {
        // The constructor takes the horizontal flag first, then the vertical one.
        var modifier = new InvertControlsMissionPart(invertHorizontally, invertVertically);
        challenge.AddModifier(modifier);
    }
}
