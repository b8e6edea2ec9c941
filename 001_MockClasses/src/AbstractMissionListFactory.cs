using System.Collections.Generic;

/// <summary>
/// A mission catalogue: BuildList sets the per-type factories level by level and adds a mission
/// after each setting, so every AddMission builds at once from the factory's current values.
/// </summary>
public abstract class AbstractMissionListFactory
{
    private readonly List<Mission> m_missions = new List<Mission>();

    public DriveDistanceMissionFactory DriveDistance { get; set; }
    public CrashIntoObjectsMissionFactory CrashIntoObjects { get; set; }
    public ShakeSpheroMissionFactory Shake { get; set; }
    public AutoDriveMissionFactory AutoDrive { get; set; }
    public AutoDriveInvertedMissionFactory AutoDriveInverted { get; set; }
    public TargetSpeedMissionFactory TargetedSpeed { get; set; }
    public BoostMissionFactory Boost { get; set; }
    public EpicMissionFactory Epic { get; set; }
    public DriveInvertedMissionFactory DriveInverted { get; set; }

    public Mission TutorialMission { get; private set; }

    protected abstract void BuildList();

    protected void AddMission(MissionFactory<Mission> factory)
    {
        m_missions.Add(factory.Build());
    }

    /// <summary>
    /// The tutorial is also an ordinary mission of the list.
    /// </summary>
    protected void AddTutorialMission(MissionFactory<Mission> factory)
    {
        TutorialMission = factory.Build();
        m_missions.Add(TutorialMission);
    }

    public void FillMissionList(List<Mission> missions)
    {
        m_missions.Clear();
        BuildList();
        missions.AddRange(m_missions);
    }
}
