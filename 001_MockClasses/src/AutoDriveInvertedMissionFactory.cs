/// <summary>
/// An auto-drive challenge with inverted controls: both axes are flipped.
/// </summary>
public class AutoDriveInvertedMissionFactory : AutoDriveMissionFactory
{
    public AutoDriveInvertedMissionFactory(
        ISpheroDriver driver, ICollisionMonitor collisionMonitor, IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder)
        : base(driver, collisionMonitor, experienceAdder, coreAdder, viewUpdater, completionRecorder)
    {
        // Assigned after the base constructor has run, so this id replaces any Id the base
        // constructor sets.
        Id = MissionManager.AUTODRIVE_INVERTED_ID;
    }

    protected override void InitializeMission(Mission challenge)
    {
        // The base sets up the auto-drive mission first; the inversion is then added as one more
        // modifier on top of it.
        base.InitializeMission(challenge);
        // Both flags true flip both control axes.
        challenge.AddModifier(new InvertControlsMissionPart(true, true));
    }
}
