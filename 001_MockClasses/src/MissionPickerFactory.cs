/*
 * Assembles a MissionPicker from dependencies that are set through properties before Build is
 * called. Build first checks that the localizer, level progress monitor, completion recorder,
 * color changer and trick manager are set, and throws the matching nested exception for the first
 * one missing. It then creates the picker with the level monitor and gives the mission list
 * factory one dedicated factory for each of nine mission kinds. Each of those factories carries
 * the shared language, localizer and starting XpLevel, plus its own monitors or drivers. Finally,
 * the list factory fills the picker's mission list and supplies its tutorial mission.
 */
using System;
using UnityEngine.SceneManagement;

public class MissionPickerFactory
{
    public class NoChallengeListFactory : Exception
    {
    }

    public class NoCompletionRecorder : Exception
    {
    }

    public class NoLevelProgressMonitor : Exception
    {
    }

    public class NoLocalizer : Exception
    {
    }

    public class NoRewardPicker : Exception
    {
    }

    public class NoCoreAdder : Exception
    {
    }

    public class NoExperienceAdder : Exception
    {
    }

    public class NoBoostRefiller : Exception
    {
    }

    public class NoColorChanger : Exception
    {
    }

    public class NoTrickManager : Exception
    {
    }

    /// <summary>
    /// Copied into every mission factory as SystemLanguageString.
    /// </summary>
    public string SystemLanguage { set; get; }

    /// <summary>
    /// Optional; when it is null at Build time, a MissionListFactory built from TrickManager is
    /// created and kept here.
    /// </summary>
    public AbstractMissionListFactory MissionListFactory { set; get; }
    public Localizer Localizer { get; set; }
    public ILocationMonitor LocationMonitor { get; set; }
    public ICollisionMonitor CollisionMonitor { get; set; }
    public IAccelerationMonitor AccelerationMonitor { get; set; }
    public ICoreAdder CoreAdder { get; set; }
    public IExperienceAdder ExperienceAdder { get; set; }
    public IBooster Booster { get; set; }
    public IMissionViewUpdater ViewUpdater { get; set; }
    public IMacroPlayer MacroPlayer { get; set; }
    public ISpheroDriver SpheroDriver { get; set; }
    public ILevelProgressMonitor LevelProgressMonitor { get; set; }
    public Tricks.TrickManager TrickManager { get; set; }
    public IShakeSoundPlayer ShakeSoundPlayer { get; set; }
    public IColorChanger ColorChanger { get; set; }
    public IMissionCompletionRecorder CompletionRecorder { get; set; }

    /// <summary>
    /// Throws before constructing anything if a checked dependency is missing. Unchecked ones, such
    /// as the monitors and adders, reach the mission factories as they are, null included.
    /// </summary>
    public MissionPicker Build()
    {
        CheckRequirements();

        MissionPicker challengeDistributor = new MissionPicker(LevelProgressMonitor);
        AddMissionToListFactory(challengeDistributor);

        return challengeDistributor;
    }

    private void AddMissionToListFactory(MissionPicker picker)
    {
        // TrickManager is already known to be non-null here because Build ran CheckRequirements
        // first.
        if(this.MissionListFactory == null) {
            this.MissionListFactory = new MissionListFactory(TrickManager);
        }

        // Each call replaces one per-kind factory on the list factory, so any kinds set on a
        // supplied list factory are overwritten.
        AddDriveDistanceMission();
        AddCrashIntoObjectsMission();
        AddShakeSpheroMission();
        AddAutoDriveMission();
        AddTargetedSpeedMission();
        AddBoostMission();
        AddEpicMission();
        AddDriveInvertedMission();
        AddAutoDriveInvertedMission();

        // Fills the picker's live Missions list in place after all per-kind factories are
        // assigned; the tutorial mission is read only after filling.
        MissionListFactory.FillMissionList(picker.Missions);
        picker.TutorialMission = MissionListFactory.TutorialMission;
    }

    private void AddCrashIntoObjectsMission()
    {
        // This factory alone needs both the location and the collision monitors, and it sets the
        // localizer again after the shared properties.
        var factory = new CrashIntoObjectsMissionFactory(ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        factory.LocationMonitor = LocationMonitor;
        factory.CollisionMonitor = CollisionMonitor;
        factory.Localizer = Localizer;
        this.MissionListFactory.CrashIntoObjects = factory;
    }

	private void AddDriveDistanceMission()
	{
        var factory = new DriveDistanceMissionFactory(ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        factory.LocationMonitor = LocationMonitor;
        this.MissionListFactory.DriveDistance = factory;
	}

    private void AddDriveInvertedMission()
    {
        var factory = new DriveInvertedMissionFactory(ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        factory.LocationMonitor = LocationMonitor;
        this.MissionListFactory.DriveInverted = factory;
    }

	private void AddShakeSpheroMission()
	{
        // Only the shake mission factory also receives the shake sound player.
        var factory = new ShakeSpheroMissionFactory(ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder, ShakeSoundPlayer);
        FillCommonFactoryProperties(factory);
        factory.AccelerationMonitor = AccelerationMonitor;
        this.MissionListFactory.Shake = factory;
	}

	private void AddAutoDriveMission()
	{
        // Both auto-drive factories take the driver and the collision monitor through the
        // constructor rather than through properties.
        var factory = new AutoDriveMissionFactory(SpheroDriver, CollisionMonitor,
            ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        this.MissionListFactory.AutoDrive = factory;
	}

    private void AddAutoDriveInvertedMission()
    {
        var factory = new AutoDriveInvertedMissionFactory(SpheroDriver, CollisionMonitor,
            ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        this.MissionListFactory.AutoDriveInverted = factory;
    }

	private void AddTargetedSpeedMission()
	{
        // The object initializer sets the color changer, macro player and driver before the shared
        // properties are filled in.
        var factory = new TargetSpeedMissionFactory(ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder)
        {
            ColorChanger = this.ColorChanger,
            MacroPlayer = this.MacroPlayer,
            SpheroDriver = this.SpheroDriver
        };
        FillCommonFactoryProperties(factory);
        this.MissionListFactory.TargetedSpeed = factory;
	}

	private void AddBoostMission()
	{
        // The booster is passed to the constructor, and this is the only factory that receives it.
        var factory = new BoostMissionFactory(Booster, ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        this.MissionListFactory.Boost = factory;
	}

    private void AddEpicMission()
    {
        var factory = new EpicMissionFactory(ExperienceAdder, CoreAdder, ViewUpdater, CompletionRecorder);
        FillCommonFactoryProperties(factory);
        this.MissionListFactory.Epic = factory;
    }

    /// <summary>
    /// Every mission factory starts at XpLevel 1.0 and gets the same language string and localizer;
    /// the generic constraint lets one method serve every MissionFactory&lt;T&gt;.
    /// </summary>
    private void FillCommonFactoryProperties<T>(MissionFactory<T> factory) where T : Mission
    {
        factory.SystemLanguageString = SystemLanguage;
        factory.Localizer = Localizer;
        factory.XpLevel = 1.0f;
    }
     
    /// <summary>
    /// Checks in a fixed order and throws on the first null, so each attempt reports only one
    /// missing dependency.
    /// </summary>
    private void CheckRequirements()
    {
        if(Localizer == null) {
            throw new NoLocalizer();
        }

        if(LevelProgressMonitor == null) {
            throw new NoLevelProgressMonitor();
        }

        if(CompletionRecorder == null) {
            throw new NoCompletionRecorder();
        }

        if (ColorChanger == null)
        {
            throw new NoColorChanger();
        }

        if (TrickManager == null)
        {
            throw new NoTrickManager();
        }
    }

    /// <summary>
    /// Throws for the first missing reward dependency, in the order core adder, experience adder,
    /// booster; a null Booster raises NoBoostRefiller.
    /// </summary>
    private void CheckRewardRequirements()
    {
        if(CoreAdder == null) {
            throw new NoCoreAdder();
        }

        if(ExperienceAdder == null) {
            throw new NoExperienceAdder();
        }

        if(Booster == null) {
            throw new NoBoostRefiller();
        }
    }
}
