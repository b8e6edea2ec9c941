/*
 * Builds the mission catalogue by filling in mission objects inherited from
 * AbstractMissionListFactory and handing them one by one to AddTutorialMission and AddMission. The
 * constructor stores a TrickManager, and the overridden BuildList first resolves trick references
 * through it and then sets up each mission type level by level. Each mission type has a single
 * object that is changed and passed on again and again. Every block sets only the values that
 * differ from the previous block, and anything it leaves alone keeps its earlier value. The order
 * of statements in BuildList therefore decides what each AddMission call receives.
 */
using System;
using UnityEngine;
using Tricks;

public class MissionListFactory : AbstractMissionListFactory
{
	/// <summary>
	/// Assigned to MissionDisplay on every CrashIntoObjects level in BuildList, so changing it
	/// affects all thirteen crash levels at once.
	/// </summary>
	public const string kDefaultMissionDisplay = "";

	/// <summary>
	/// Lookup keys that InitializeTricks passes to TrickManager.GetTrickById, one for each Trick
	/// field below.
	/// </summary>
	private static string SPAZ_ID = "spaz";
	private static string STROBE_ID = "strobe";
	private static string DANCE_ID = "dance";
	private static string ULTRA_BOOST_ID = "ultraboost";
	private static string JUMP_ID = "jump";
	private static string JUMP_2X_ID = "jump2x";
	private static string RAINBOW_ID = "rainbow";
	private static string NINJA_ID = "ninja";

	/// <summary>
	/// Start out null and are filled only when BuildList calls InitializeTricks, so reading them
	/// before BuildList runs gives null.
	/// </summary>
	private Trick Spaz;
	private Trick Strobe;
	private Trick Dance;
	private Trick UltraBoost;
	private Trick Jump;
	private Trick Jump2x;
	private Trick Rainbow;
	private Trick Ninja;

	/// <summary>
	/// Assigned to the matching mission's Icon near the start of BuildList. BoostIcon is assigned
	/// twice: once for the tutorial setup and again after it.
	/// </summary>
	private readonly MissionIconId AutoDriveIcon = MissionIconId.AutoDrive;
	private readonly MissionIconId DriveDistanceIcon = MissionIconId.DriveDistance;
	private readonly MissionIconId ShakeIcon = MissionIconId.Shake;
	private readonly MissionIconId CrashIcon = MissionIconId.Crash;
	private readonly MissionIconId BoostIcon = MissionIconId.Boost;
	private readonly MissionIconId TargetSpeedIcon = MissionIconId.TargetSpeed;

	/// <summary>
	/// Assigned to DriveInverted.Icon in BuildList.
	/// </summary>
	private readonly MissionIconId DriveInvertedIcon = MissionIconId.DriveInverted;

	/// <summary>
	/// Assigned to AutoDriveInverted.Icon in BuildList.
	/// </summary>
	private readonly MissionIconId AutoDriveInvertedIcon = MissionIconId.AutoDriveInverted;

	/// <summary>
	/// Language tag for the named clip that each mission type adds first to its AudioClips.
	/// </summary>
	private const string English = "English";

	/// <summary>
	/// Language tag used by GetDefaultLocalizedAudioClipName, always paired with a null clip name.
	/// </summary>
	private const string Default = "Default";

	/// <summary>
	/// Set once by the constructor. The private setter keeps subclasses from replacing it, and
	/// every trick lookup goes through this instance.
	/// </summary>
	protected TrickManager TrickManager { get; private set; }

	/// <summary>
	/// Only stores the manager and does no lookups here. The manager is first used when BuildList
	/// calls InitializeTricks, so it must be non-null and ready to answer GetTrickById by then.
	/// </summary>
	public MissionListFactory(TrickManager trickManager)
	{
		TrickManager = trickManager;
	}
	
	/// <summary>
	/// Resolves each trick id into its Trick field through TrickManager. Any value GetTrickById
	/// returns, including null, is stored as it is, with no check.
	/// </summary>
	private void InitializeTricks()
	{
		Spaz = GetTrickById(SPAZ_ID);
		Strobe = GetTrickById(STROBE_ID);
		Dance = GetTrickById(DANCE_ID);
		UltraBoost = GetTrickById(ULTRA_BOOST_ID);
		Jump = GetTrickById(JUMP_ID);
		Jump2x = GetTrickById(JUMP_2X_ID);
		Rainbow = GetTrickById(RAINBOW_ID);
		Ninja = GetTrickById(NINJA_ID);
	}

	/// <summary>
	/// Forwards to the stored TrickManager. This is the only place in the class that calls the
	/// manager.
	/// </summary>
	private Trick GetTrickById(String id)
	{
		return TrickManager.GetTrickById(id);
	}

	/// <summary>
	/// Fills in every mission and registers it, in a fixed order: tricks, the tutorial Boost, then
	/// ids and icons, then the levels of DriveDistance, CrashIntoObjects, AutoDrive, TargetedSpeed
	/// and Shake in turn. Each mission object is registered once per level and changed between
	/// calls, so moving a statement changes which registered entries carry its value. In all there
	/// is one AddTutorialMission call and 78 AddMission calls: 26 for DriveDistance and 13 for each
	/// of the other four types.
	/// </summary>
	protected override void BuildList()
	{
		// Runs before anything else so the Trick fields hold their looked-up values for the rest
		// of the build.
		InitializeTricks();

		// Configures Boost for its one use as a tutorial. These values are set before the general
		// Id and Icon block below, which later overwrites Boost.Id, Boost.Icon and
		// Boost.AvailabilityEvaluator.
		Boost.Icon = BoostIcon;
		Boost.CompletionLevel = 1;
		Boost.XpLevel = 2.1f;
		Boost.Name = "MISSION_NAME_BOOST";
		// The tutorial entry uses MissionManager.TUTORIAL_ID. The same object's Id is later
		// switched to BOOST_ID.
		Boost.Id = MissionManager.TUTORIAL_ID;
		Boost.StoryDescription = "MISSION_STORY_BOOST";
		Boost.TechDescription = "MISSION_BOOSTTUT_TECH_DESCRIPTION";
		Boost.TimeLimit = 60000;
		// A zero XpReward appears only here; every AddMission level in this method awards at least
		// 1.
		Boost.XpReward = 0;
		Boost.CoresReward = 100;
		// TutorialChallengeAvailabilityEvaluator is assigned only for this call and is replaced by
		// a MissionAvailabilityEvaluator after AddTutorialMission returns.
		Boost.AvailabilityEvaluator = new TutorialChallengeAvailabilityEvaluator();
		// This is the only AddTutorialMission call, and Boost is never passed to AddMission in
		// this method.
		AddTutorialMission(Boost);
		
		// Gives each mission object its MissionManager id and icon once. Nothing later in
		// BuildList reassigns them, so every level of a type shares these values.
		AutoDrive.Id = MissionManager.AUTODRIVE_ID;
		AutoDrive.Icon = AutoDriveIcon;
		DriveDistance.Id = MissionManager.DRIVE_DISTANCE_ID;
		DriveDistance.Icon = DriveDistanceIcon;
		Shake.Id = MissionManager.SHAKE_ID;
		Shake.Icon = ShakeIcon;
		CrashIntoObjects.Id = MissionManager.CRASH_ID;
		CrashIntoObjects.Icon = CrashIcon;
		TargetedSpeed.Id = MissionManager.TARGET_SPEED_ID;
		TargetedSpeed.Icon = TargetSpeedIcon;
		// These three assignments run after AddTutorialMission(Boost). Moving them above that call
		// would change the Id, Icon and evaluator that AddTutorialMission receives.
		Boost.Id = MissionManager.BOOST_ID;
		Boost.Icon = BoostIcon;
		Boost.AvailabilityEvaluator = new MissionAvailabilityEvaluator();
		// DriveInverted and AutoDriveInverted receive only an Id and an Icon here. BuildList sets
		// no levels for them and makes no AddMission call for them.
		DriveInverted.Id = MissionManager.DRIVE_INVERTED_ID;
		DriveInverted.Icon = DriveInvertedIcon;
		AutoDriveInverted.Id = MissionManager.AUTODRIVE_INVERTED_ID;
		AutoDriveInverted.Icon = AutoDriveInvertedIcon;
		
		// Adds two clip entries: an English-tagged named clip, then a Default-tagged entry with a
		// null clip name. They are added once before level 1, so every later DriveDistance level
		// still holds both.
		DriveDistance.AudioClips.Add(GetLocalizedAudioClipName(English, "DriveSpheroUntil"));
      	DriveDistance.AudioClips.Add(GetDefaultLocalizedAudioClipName());
		// Level 1 for the Ollie model. TechDescription is set only here, so all 26 DriveDistance
		// registrations still hold it.
		DriveDistance.CompletionLevel = 1;
		DriveDistance.XpLevel = 2.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE1";
		DriveDistance.Distance = 1000;
		DriveDistance.TimeLimit = 25000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE1";
		DriveDistance.TechDescription = "MISSION_DRIVEDISTANCE_TECH_DESCRIPTION";
		DriveDistance.XpReward = 1;
		DriveDistance.CoresReward = 300;
		// A new array is built for every call instead of changing the previous one, so each
		// registration gets its own array object.
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		// Second registration of level 1, for the R2 and R2D2 models. Only Distance, TimeLimit and
		// CompatibleModelNumbers are set. Name, CompletionLevel 1, XpLevel 2.2, XpReward 1 and
		// CoresReward 300 carry over from the Ollie block above.
		DriveDistance.Distance = 1000;
		DriveDistance.TimeLimit = 25000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		// Each level follows the same pair pattern: a full Ollie block, then a short R2/R2D2
		// block. Here level 2 Ollie gets Distance 2000 and TimeLimit 35000. The R2 block that
		// follows keeps Name MISSION_NAME_DRIVE2, XpLevel 5.3 and CoresReward 600 but drops to
		// Distance 1100 and TimeLimit 25000.
		DriveDistance.CompletionLevel = 2;
		DriveDistance.XpLevel = 5.3f;
		DriveDistance.Name = "MISSION_NAME_DRIVE2";
		DriveDistance.Distance = 2000;
		DriveDistance.TimeLimit = 35000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE2";
		DriveDistance.XpReward = 2;
		DriveDistance.CoresReward = 600;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		// The R2/R2D2 distance grows by 100 per level from 1000 at level 1 to 1400 at level 5,
		// while TimeLimit stays at 25000.
		DriveDistance.Distance = 1100;
		DriveDistance.TimeLimit = 25000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		// Ollie Distance rises 1000 per level through level 5 (3000 here). The CoresReward steps
		// of 300, 600, 900, 1250 and 2000 for levels 1 to 5 recur in the other mission types too.
		DriveDistance.CompletionLevel = 3;
		DriveDistance.XpLevel = 7.3f;
		DriveDistance.Name = "MISSION_NAME_DRIVE3";
		DriveDistance.Distance = 3000;
		DriveDistance.TimeLimit = 40000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE3";
		DriveDistance.XpReward = 3;
		DriveDistance.CoresReward = 900;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 1200;
		DriveDistance.TimeLimit = 25000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 4;
		DriveDistance.XpLevel = 9.1f;
		DriveDistance.Name = "MISSION_NAME_DRIVE4";
		DriveDistance.Distance = 4000;
		DriveDistance.TimeLimit = 43000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE4";
		DriveDistance.XpReward = 4;
		DriveDistance.CoresReward = 1250;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 1300;
		DriveDistance.TimeLimit = 25000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		// Level 5 sets the highest CoresReward among levels 1 to 5. Levels 6 to 10 keep
		// CoresReward at 2000 and raise only XpReward.
		DriveDistance.CompletionLevel = 5;
		DriveDistance.XpLevel = 10.6f;
		DriveDistance.Name = "MISSION_NAME_DRIVE5";
		DriveDistance.Distance = 5000;
		DriveDistance.TimeLimit = 52000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE5";
		DriveDistance.XpReward = 5;
		DriveDistance.CoresReward = 2000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 1400;
		DriveDistance.TimeLimit = 25000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		// Levels 6 to 10 use the _PLUS name keys and reuse the story keys of levels 1 to 5 in
		// order: level 6 uses DRIVE1's story, level 7 DRIVE2's, and so on.
		DriveDistance.CompletionLevel = 6;
		DriveDistance.XpLevel = 12.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE1_PLUS";
		DriveDistance.Distance = 5500;
		DriveDistance.TimeLimit = 57000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE1";
		DriveDistance.XpReward = 5;
		DriveDistance.CoresReward = 2000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		// From level 6, the R2/R2D2 distance jumps to 2000 and then grows by 200 per level up to
		// 2800 at level 10, with TimeLimit 40000.
		DriveDistance.Distance = 2000;
		DriveDistance.TimeLimit = 40000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 7;
		DriveDistance.XpLevel = 13.5f;
		DriveDistance.Name = "MISSION_NAME_DRIVE2_PLUS";
		DriveDistance.Distance = 6000;
		DriveDistance.TimeLimit = 62000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE2";
		DriveDistance.XpReward = 5;
		DriveDistance.CoresReward = 2000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 2200;
		DriveDistance.TimeLimit = 40000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 8;
		DriveDistance.XpLevel = 14.4f;
		DriveDistance.Name = "MISSION_NAME_DRIVE3_PLUS";
		DriveDistance.Distance = 6500;
		DriveDistance.TimeLimit = 67000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE3";
		DriveDistance.XpReward = 6;
		DriveDistance.CoresReward = 2000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 2400;
		DriveDistance.TimeLimit = 40000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 9;
		DriveDistance.XpLevel = 15.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE4_PLUS";
		DriveDistance.Distance = 7000;
		DriveDistance.TimeLimit = 72000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE4";
		DriveDistance.XpReward = 7;
		DriveDistance.CoresReward = 2000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 2600;
		DriveDistance.TimeLimit = 40000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 10;
		DriveDistance.XpLevel = 16.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE5_PLUS";
		DriveDistance.Distance = 7500;
		DriveDistance.TimeLimit = 77000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE5";
		DriveDistance.XpReward = 10;
		DriveDistance.CoresReward = 2000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 2800;
		DriveDistance.TimeLimit = 40000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		// Levels 11 to 13 use the _NEW name keys, go back to the DRIVE1 to DRIVE3 story keys, and
		// raise CoresReward by 200 per level: 2200, 2400, 2600.
		DriveDistance.CompletionLevel = 11;
		DriveDistance.XpLevel = 17.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE1_NEW";
		DriveDistance.Distance = 8000;
		DriveDistance.TimeLimit = 82000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE1";
		DriveDistance.XpReward = 12;
		DriveDistance.CoresReward = 2200;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		// R2/R2D2 entries for levels 11 to 13 continue the 200 step from 3000 to 3400, with
		// TimeLimit 45000.
		DriveDistance.Distance = 3000;
		DriveDistance.TimeLimit = 45000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 12;
		DriveDistance.XpLevel = 18.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE2_NEW";
		DriveDistance.Distance = 8500;
		DriveDistance.TimeLimit = 87000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE2";
		DriveDistance.XpReward = 14;
		DriveDistance.CoresReward = 2400;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 3200;
		DriveDistance.TimeLimit = 45000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		DriveDistance.CompletionLevel = 13;
		DriveDistance.XpLevel = 19.2f;
		DriveDistance.Name = "MISSION_NAME_DRIVE3_NEW";
		DriveDistance.Distance = 9000;
		DriveDistance.TimeLimit = 92000;
		DriveDistance.StoryDescription = "MISSION_STORY_DRIVE3";
		DriveDistance.XpReward = 16;
		DriveDistance.CoresReward = 2600;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.Ollie };
		AddMission(DriveDistance);
		
		DriveDistance.Distance = 3400;
		DriveDistance.TimeLimit = 45000;
		DriveDistance.CompatibleModelNumbers = new int[] { (int)RobotModelNumbers.R2, (int)RobotModelNumbers.R2D2 };
		AddMission(DriveDistance);

		// Same two-clip setup as DriveDistance, added once before level 1. Each crash level is
		// registered once, and no CompatibleModelNumbers is set anywhere in this sequence.
		CrashIntoObjects.AudioClips.Add(GetLocalizedAudioClipName(English, "CrashSphero"));
      	CrashIntoObjects.AudioClips.Add(GetDefaultLocalizedAudioClipName());
		CrashIntoObjects.CompletionLevel = 1;
		CrashIntoObjects.XpLevel = 2.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH1";
		// Crashes is the per-level count. It grows from 2 here to 30 at level 13, with steps that
		// widen from 1 to 4.
		CrashIntoObjects.Crashes = 2;
		CrashIntoObjects.TimeLimit = 15000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH1";
		// Set only at level 1, so all crash levels keep this TechDescription.
		CrashIntoObjects.TechDescription = "MISSION_CRASH_TECH_DESCRIPTION";
		CrashIntoObjects.XpReward = 1;
		CrashIntoObjects.CoresReward = 300;
		// Unlike TechDescription, MissionDisplay is set again on every crash level, so each
		// registration gets kDefaultMissionDisplay whatever happened before.
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 2;
		CrashIntoObjects.XpLevel = 5.3f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH2";
		CrashIntoObjects.Crashes = 3;
		CrashIntoObjects.TimeLimit = 20000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH2";
		CrashIntoObjects.XpReward = 2;
		CrashIntoObjects.CoresReward = 600;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 3;
		CrashIntoObjects.XpLevel = 7.3f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH3";
		CrashIntoObjects.Crashes = 5;
		CrashIntoObjects.TimeLimit = 25000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH3";
		CrashIntoObjects.XpReward = 3;
		CrashIntoObjects.CoresReward = 900;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 4;
		CrashIntoObjects.XpLevel = 9.1f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH4";
		CrashIntoObjects.Crashes = 7;
		CrashIntoObjects.TimeLimit = 30000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH4";
		CrashIntoObjects.XpReward = 4;
		CrashIntoObjects.CoresReward = 1250;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 5;
		CrashIntoObjects.XpLevel = 10.6f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH5";
		CrashIntoObjects.Crashes = 9;
		CrashIntoObjects.TimeLimit = 35000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH5";
		CrashIntoObjects.XpReward = 5;
		CrashIntoObjects.CoresReward = 2000;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		// Levels 6 to 10 pair _PLUS names with the level 1 to 5 story keys, as in DriveDistance.
		// TimeLimit keeps growing by 5000 per level: 40000 here up to 60000 at level 10.
		CrashIntoObjects.CompletionLevel = 6;
		CrashIntoObjects.XpLevel = 12.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH1_PLUS";
		CrashIntoObjects.Crashes = 11;
		CrashIntoObjects.TimeLimit = 40000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH1";
		CrashIntoObjects.XpReward = 5;
		CrashIntoObjects.CoresReward = 2000;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 7;
		CrashIntoObjects.XpLevel = 13.5f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH2_PLUS";
		CrashIntoObjects.Crashes = 13;
		CrashIntoObjects.TimeLimit = 45000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH2";
		CrashIntoObjects.XpReward = 5;
		CrashIntoObjects.CoresReward = 2000;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 8;
		CrashIntoObjects.XpLevel = 14.4f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH3_PLUS";
		CrashIntoObjects.Crashes = 15;
		CrashIntoObjects.TimeLimit = 50000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH3";
		CrashIntoObjects.XpReward = 6;
		CrashIntoObjects.CoresReward = 2000;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		// At level 9, Crashes jumps by 3, from 15 to 18, and the story key is
		// MISSION_STORY_CRASH4.
		CrashIntoObjects.CompletionLevel = 9;
		CrashIntoObjects.XpLevel = 15.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH5";
		CrashIntoObjects.Crashes = 18;
		CrashIntoObjects.TimeLimit = 55000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH4";
		CrashIntoObjects.XpReward = 7;
		CrashIntoObjects.CoresReward = 2000;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 10;
		CrashIntoObjects.XpLevel = 16.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH5_PLUS";
		CrashIntoObjects.Crashes = 22;
		CrashIntoObjects.TimeLimit = 60000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH5";
		CrashIntoObjects.XpReward = 10;
		CrashIntoObjects.CoresReward = 2000;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);
		
		// Levels 11 to 13 bring the 2200, 2400, 2600 CoresReward steps, and TimeLimit continues
		// 65000, 70000, 75000.
		CrashIntoObjects.CompletionLevel = 11;
		CrashIntoObjects.XpLevel = 17.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH1_NEW";
		CrashIntoObjects.Crashes = 25;
		CrashIntoObjects.TimeLimit = 65000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH1";
		CrashIntoObjects.XpReward = 12;
		CrashIntoObjects.CoresReward = 2200;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 12;
		CrashIntoObjects.XpLevel = 18.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH2_NEW";
		CrashIntoObjects.Crashes = 28;
		CrashIntoObjects.TimeLimit = 70000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH2";
		CrashIntoObjects.XpReward = 14;
		CrashIntoObjects.CoresReward = 2400;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		CrashIntoObjects.CompletionLevel = 13;
		CrashIntoObjects.XpLevel = 19.2f;
		CrashIntoObjects.Name = "MISSION_NAME_CRASH3_NEW";
		CrashIntoObjects.Crashes = 30;
		CrashIntoObjects.TimeLimit = 75000;
		CrashIntoObjects.StoryDescription = "MISSION_STORY_CRASH3";
		CrashIntoObjects.XpReward = 16;
		CrashIntoObjects.CoresReward = 2600;
		CrashIntoObjects.MissionDisplay = kDefaultMissionDisplay;
		AddMission(CrashIntoObjects);

		// Each AutoDrive level sets Speed and Collisions along with the shared fields. The two
		// clips and TechDescription are set once here and carry through all thirteen levels.
		AutoDrive.AudioClips.Add(GetLocalizedAudioClipName(English, "TheEvilTetron"));
	      AutoDrive.AudioClips.Add(GetDefaultLocalizedAudioClipName());
		AutoDrive.CompletionLevel = 1;
		AutoDrive.XpLevel = 4.2f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE1";
		// Speed runs 0.65, 0.75, 0.8, 0.9, 1.0 over levels 1 to 5.
		AutoDrive.Speed = 0.65f;
		AutoDrive.Collisions = 2;
		AutoDrive.TimeLimit = 15000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE1";
		AutoDrive.TechDescription = "MISSION_AUTODRIVE_TECH_DESCRIPTION";
		AutoDrive.XpReward = 1;
		AutoDrive.CoresReward = 300;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 2;
		AutoDrive.XpLevel = 6.9f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE2";
		AutoDrive.Speed = 0.75f;
		// Collisions stays at 2 for levels 1 and 2 and is 3 from level 3 onward.
		AutoDrive.Collisions = 2;
		AutoDrive.TimeLimit = 20000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE2";
		AutoDrive.XpReward = 2;
		AutoDrive.CoresReward = 600;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 3;
		AutoDrive.XpLevel = 8.6f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE3";
		AutoDrive.Speed = 0.8f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 25000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE3";
		AutoDrive.XpReward = 3;
		AutoDrive.CoresReward = 900;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 4;
		AutoDrive.XpLevel = 10.1f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE4";
		AutoDrive.Speed = 0.9f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 30000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE4";
		// Level 4 keeps XpReward at 3, the same as level 3, while CoresReward still rises to 1250.
		AutoDrive.XpReward = 3;
		AutoDrive.CoresReward = 1250;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 5;
		AutoDrive.XpLevel = 11.6f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE5";
		AutoDrive.Speed = 1.0f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 35000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE5";
		AutoDrive.XpReward = 5;
		AutoDrive.CoresReward = 2000;
		AddMission(AutoDrive);

		// Level 6 brings Speed back to 0.65, and levels 6 to 10 repeat the 0.65 to 1.0 Speed cycle
		// of levels 1 to 5. TimeLimit keeps rising by 5000 per level, from 40000 to 60000.
		AutoDrive.CompletionLevel = 6;
		AutoDrive.XpLevel = 13.1f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE1_PLUS";
		AutoDrive.Speed = 0.65f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 40000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE1";
		AutoDrive.XpReward = 5;
		AutoDrive.CoresReward = 2000;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 7;
		AutoDrive.XpLevel = 14.1f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE2_PLUS";
		AutoDrive.Speed = 0.75f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 45000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE2";
		AutoDrive.XpReward = 5;
		AutoDrive.CoresReward = 2000;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 8;
		AutoDrive.XpLevel = 14.8f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE3_PLUS";
		AutoDrive.Speed = 0.8f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 50000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE3";
		AutoDrive.XpReward = 6;
		AutoDrive.CoresReward = 2000;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 9;
		AutoDrive.XpLevel = 15.8f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE4_PLUS";
		AutoDrive.Speed = 0.9f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 55000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE4";
		AutoDrive.XpReward = 7;
		AutoDrive.CoresReward = 2000;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 10;
		// XpLevel here is 16.75, where the other types use 16.2 at level 10.
		AutoDrive.XpLevel = 16.75f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE5_PLUS";
		AutoDrive.Speed = 1.0f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 60000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE5";
		AutoDrive.XpReward = 10;
		AutoDrive.CoresReward = 2000;
		AddMission(AutoDrive);

		// For levels 11 to 13, Speed stays at 1.0, Collisions at 3 and TimeLimit at 60000. Only
		// XpLevel, names, story keys and rewards change.
		AutoDrive.CompletionLevel = 11;
		AutoDrive.XpLevel = 17.8f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE1_NEW";
		AutoDrive.Speed = 1.0f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 60000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE1";
		AutoDrive.XpReward = 12;
		AutoDrive.CoresReward = 2200;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 12;
		AutoDrive.XpLevel = 18.8f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE2_NEW";
		AutoDrive.Speed = 1.0f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 60000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE2";
		AutoDrive.XpReward = 14;
		AutoDrive.CoresReward = 2400;
		AddMission(AutoDrive);

		AutoDrive.CompletionLevel = 13;
		AutoDrive.XpLevel = 19.8f;
		AutoDrive.Name = "MISSION_NAME_AUTODRIVE3_NEW";
		AutoDrive.Speed = 1.0f;
		AutoDrive.Collisions = 3;
		AutoDrive.TimeLimit = 60000;
		AutoDrive.StoryDescription = "MISSION_STORY_AUTODRIVE3";
		AutoDrive.XpReward = 16;
		AutoDrive.CoresReward = 2600;
		AddMission(AutoDrive);

		// TargetedSpeed levels set TargetSpeed, Tolerance and IncorrectTime. Clips and
		// TechDescription are set once here as for the other types.
		TargetedSpeed.AudioClips.Add(GetLocalizedAudioClipName(English, "DriveSpheroAtDifferentSpeeds"));
      	TargetedSpeed.AudioClips.Add(GetDefaultLocalizedAudioClipName());
		TargetedSpeed.CompletionLevel = 1;
		TargetedSpeed.XpLevel = 2.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED1";
		TargetedSpeed.TargetSpeed = 0.5f;
		// Tolerance narrows across the levels: 0.2 for levels 1 and 2, 0.15 for levels 3 and 4,
		// 0.1 for levels 5 to 10 and 0.08 for levels 11 to 13.
		TargetedSpeed.Tolerance = 0.2f;
		TargetedSpeed.TimeLimit = 20000;
		// IncorrectTime is set again at every level. It is not derived from TimeLimit. Level 1
		// pairs 8000 with TimeLimit 20000.
		TargetedSpeed.IncorrectTime = 8000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED1";
		TargetedSpeed.TechDescription = "MISSION_TARGETSPEED_TECH_DESCRIPTION";
		TargetedSpeed.XpReward = 1;
		TargetedSpeed.CoresReward = 300;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 2;
		TargetedSpeed.XpLevel = 5.3f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED2";
		TargetedSpeed.TargetSpeed = 0.6f;
		TargetedSpeed.Tolerance = 0.2f;
		TargetedSpeed.TimeLimit = 20000;
		TargetedSpeed.IncorrectTime = 10000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED2";
		TargetedSpeed.XpReward = 2;
		TargetedSpeed.CoresReward = 600;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 3;
		TargetedSpeed.XpLevel = 7.3f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED3";
		TargetedSpeed.TargetSpeed = 0.7f;
		TargetedSpeed.Tolerance = 0.15f;
		TargetedSpeed.TimeLimit = 20000;
		TargetedSpeed.IncorrectTime = 12000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED3";
		TargetedSpeed.XpReward = 3;
		TargetedSpeed.CoresReward = 900;
		AddMission(TargetedSpeed);

		// Level 4 lowers TimeLimit from 20000 to 15000 and IncorrectTime from 12000 to 7000. These
		// fields do not only grow with the level, so each block must set them explicitly.
		TargetedSpeed.CompletionLevel = 4;
		TargetedSpeed.XpLevel = 9.1f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED4";
		TargetedSpeed.TargetSpeed = 0.8f;
		TargetedSpeed.Tolerance = 0.15f;
		TargetedSpeed.TimeLimit = 15000;
		TargetedSpeed.IncorrectTime = 7000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED4";
		TargetedSpeed.XpReward = 4;
		TargetedSpeed.CoresReward = 1250;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 5;
		TargetedSpeed.XpLevel = 10.6f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED5";
		// TargetSpeed drops from 0.8 to 0.4 at level 5. Levels 6 to 10 then repeat the 0.5, 0.6,
		// 0.7, 0.8, 0.4 sequence with Tolerance 0.1.
		TargetedSpeed.TargetSpeed = 0.4f;
		TargetedSpeed.Tolerance = 0.1f;
		TargetedSpeed.TimeLimit = 15000;
		TargetedSpeed.IncorrectTime = 11000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED5";
		TargetedSpeed.XpReward = 5;
		TargetedSpeed.CoresReward = 2000;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 6;
		TargetedSpeed.XpLevel = 12.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED1_PLUS";
		TargetedSpeed.TargetSpeed = 0.5f;
		TargetedSpeed.Tolerance = 0.1f;
		TargetedSpeed.TimeLimit = 40000;
		TargetedSpeed.IncorrectTime = 16000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED1";
		TargetedSpeed.XpReward = 5;
		TargetedSpeed.CoresReward = 2000;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 7;
		TargetedSpeed.XpLevel = 13.5f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED2_PLUS";
		TargetedSpeed.TargetSpeed = 0.6f;
		TargetedSpeed.Tolerance = 0.1f;
		TargetedSpeed.TimeLimit = 40000;
		TargetedSpeed.IncorrectTime = 20000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED2";
		TargetedSpeed.XpReward = 5;
		TargetedSpeed.CoresReward = 2000;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 8;
		TargetedSpeed.XpLevel = 14.4f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED3_PLUS";
		TargetedSpeed.TargetSpeed = 0.7f;
		TargetedSpeed.Tolerance = 0.1f;
		TargetedSpeed.TimeLimit = 40000;
		TargetedSpeed.IncorrectTime = 24000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED3";
		TargetedSpeed.XpReward = 6;
		TargetedSpeed.CoresReward = 2000;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 9;
		TargetedSpeed.XpLevel = 15.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED4_PLUS";
		TargetedSpeed.TargetSpeed = 0.8f;
		TargetedSpeed.Tolerance = 0.1f;
		// Levels 9 and 10 shorten TimeLimit from 40000 to 30000. IncorrectTime is 14000 at level 9
		// and 24000 at level 10.
		TargetedSpeed.TimeLimit = 30000;
		TargetedSpeed.IncorrectTime = 14000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED4";
		TargetedSpeed.XpReward = 7;
		TargetedSpeed.CoresReward = 2000;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 10;
		TargetedSpeed.XpLevel = 16.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED5_PLUS";
		TargetedSpeed.TargetSpeed = 0.4f;
		TargetedSpeed.Tolerance = 0.1f;
		TargetedSpeed.TimeLimit = 30000;
		TargetedSpeed.IncorrectTime = 24000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED5";
		TargetedSpeed.XpReward = 10;
		TargetedSpeed.CoresReward = 2000;
		AddMission(TargetedSpeed);

		// Levels 11 to 13 use TargetSpeed 0.4, 0.5, 0.6 with the tightest Tolerance, 0.08, a
		// TimeLimit back at 20000, and IncorrectTime 12000, 14000, 16000.
		TargetedSpeed.CompletionLevel = 11;
		TargetedSpeed.XpLevel = 17.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED1_NEW";
		TargetedSpeed.TargetSpeed = 0.4f;
		TargetedSpeed.Tolerance = 0.08f;
		TargetedSpeed.TimeLimit = 20000;
		TargetedSpeed.IncorrectTime = 12000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED1";
		TargetedSpeed.XpReward = 12;
		TargetedSpeed.CoresReward = 2200;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 12;
		TargetedSpeed.XpLevel = 18.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED2_NEW";
		TargetedSpeed.TargetSpeed = 0.5f;
		TargetedSpeed.Tolerance = 0.08f;
		TargetedSpeed.TimeLimit = 20000;
		TargetedSpeed.IncorrectTime = 14000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED2";
		TargetedSpeed.XpReward = 14;
		TargetedSpeed.CoresReward = 2400;
		AddMission(TargetedSpeed);

		TargetedSpeed.CompletionLevel = 13;
		TargetedSpeed.XpLevel = 19.2f;
		TargetedSpeed.Name = "MISSION_NAME_TARGETSPEED3_NEW";
		TargetedSpeed.TargetSpeed = 0.6f;
		TargetedSpeed.Tolerance = 0.08f;
		TargetedSpeed.TimeLimit = 20000;
		TargetedSpeed.IncorrectTime = 16000;
		TargetedSpeed.StoryDescription = "MISSION_STORY_TARGETSPEED3";
		TargetedSpeed.XpReward = 16;
		TargetedSpeed.CoresReward = 2600;
		AddMission(TargetedSpeed);

		// Shake sets only NumberOfShakes among its own fields. Its two clips and TechDescription
		// are set once here and carry through all thirteen levels.
		Shake.AudioClips.Add(GetLocalizedAudioClipName(English, "TetronsHaveSabotaged"));
      	Shake.AudioClips.Add(GetDefaultLocalizedAudioClipName());
		Shake.CompletionLevel = 1;
		Shake.XpLevel = 4.2f;
		Shake.Name = "MISSION_NAME_SHAKE1";
		// NumberOfShakes and TimeLimit follow fixed steps: level n has 10 + 5n shakes and a
		// TimeLimit of 10000 + 5000n. For example, level 1 gives 15 and 15000, and level 13 gives
		// 75 and 75000.
		Shake.NumberOfShakes = 15;
		Shake.TimeLimit = 15000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE1";
		Shake.TechDescription = "MISSION_SHAKE_TECH_DESCRIPTION";
		Shake.XpReward = 1;
		Shake.CoresReward = 300;
		AddMission(Shake);

		Shake.CompletionLevel = 2;
		Shake.XpLevel = 6.9f;
		Shake.Name = "MISSION_NAME_SHAKE2";
		Shake.NumberOfShakes = 20;
		Shake.TimeLimit = 20000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE2";
		Shake.XpReward = 2;
		Shake.CoresReward = 600;
		AddMission(Shake);

		Shake.CompletionLevel = 3;
		Shake.XpLevel = 8.6f;
		Shake.Name = "MISSION_NAME_SHAKE3";
		Shake.NumberOfShakes = 25;
		Shake.TimeLimit = 25000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE3";
		Shake.XpReward = 3;
		Shake.CoresReward = 900;
		AddMission(Shake);

		Shake.CompletionLevel = 4;
		Shake.XpLevel = 10.1f;
		Shake.Name = "MISSION_NAME_SHAKE4";
		Shake.NumberOfShakes = 30;
		Shake.TimeLimit = 30000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE4";
		Shake.XpReward = 4;
		Shake.CoresReward = 1250;
		AddMission(Shake);

		Shake.CompletionLevel = 5;
		Shake.XpLevel = 11.6f;
		Shake.Name = "MISSION_NAME_SHAKE5";
		Shake.NumberOfShakes = 35;
		Shake.TimeLimit = 35000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE5";
		Shake.XpReward = 5;
		Shake.CoresReward = 2000;
		AddMission(Shake);

		// Levels 6 to 10 use the _PLUS names with the level 1 to 5 story keys. XpLevel here
		// matches AutoDrive level by level, including 16.75 at level 10.
		Shake.CompletionLevel = 6;
		Shake.XpLevel = 13.1f;
		Shake.Name = "MISSION_NAME_SHAKE1_PLUS";
		Shake.NumberOfShakes = 40;
		Shake.TimeLimit = 40000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE1";
		Shake.XpReward = 5;
		Shake.CoresReward = 2000;
		AddMission(Shake);

		Shake.CompletionLevel = 7;
		Shake.XpLevel = 14.1f;
		Shake.Name = "MISSION_NAME_SHAKE2_PLUS";
		Shake.NumberOfShakes = 45;
		Shake.TimeLimit = 45000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE2";
		Shake.XpReward = 5;
		Shake.CoresReward = 2000;
		AddMission(Shake);

		Shake.CompletionLevel = 8;
		Shake.XpLevel = 14.8f;
		Shake.Name = "MISSION_NAME_SHAKE3_PLUS";
		Shake.NumberOfShakes = 50;
		Shake.TimeLimit = 50000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE3";
		Shake.XpReward = 6;
		Shake.CoresReward = 2000;
		AddMission(Shake);

		Shake.CompletionLevel = 9;
		Shake.XpLevel = 15.8f;
		Shake.Name = "MISSION_NAME_SHAKE4_PLUS";
		Shake.NumberOfShakes = 55;
		Shake.TimeLimit = 55000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE4";
		Shake.XpReward = 7;
		Shake.CoresReward = 2000;
		AddMission(Shake);

		Shake.CompletionLevel = 10;
		Shake.XpLevel = 16.75f;
		Shake.Name = "MISSION_NAME_SHAKE5_PLUS";
		Shake.NumberOfShakes = 60;
		Shake.TimeLimit = 60000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE5";
		Shake.XpReward = 10;
		Shake.CoresReward = 2000;
		AddMission(Shake);

		// Levels 11 to 13 use the _NEW names and the 2200, 2400, 2600 CoresReward steps shared
		// with the other types.
		Shake.CompletionLevel = 11;
		Shake.XpLevel = 17.8f;
		Shake.Name = "MISSION_NAME_SHAKE1_NEW";
		Shake.NumberOfShakes = 65;
		Shake.TimeLimit = 65000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE1";
		Shake.XpReward = 12;
		Shake.CoresReward = 2200;
		AddMission(Shake);

		Shake.CompletionLevel = 12;
		Shake.XpLevel = 18.8f;
		Shake.Name = "MISSION_NAME_SHAKE2_NEW";
		Shake.NumberOfShakes = 70;
		Shake.TimeLimit = 70000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE2";
		Shake.XpReward = 14;
		Shake.CoresReward = 2400;
		AddMission(Shake);

		Shake.CompletionLevel = 13;
		Shake.XpLevel = 19.8f;
		Shake.Name = "MISSION_NAME_SHAKE3_NEW";
		Shake.NumberOfShakes = 75;
		Shake.TimeLimit = 75000;
		Shake.StoryDescription = "MISSION_STORY_SHAKE3";
		Shake.XpReward = 16;
		Shake.CoresReward = 2600;
		AddMission(Shake);
	}

	/// <summary>
	/// Builds a new LocalizedAudioClipName on each call, so no two AudioClips entries share an
	/// instance. Neither argument is checked, and null passes straight through to ClipName.
	/// </summary>
	private LocalizedAudioClipName GetLocalizedAudioClipName(String language, String audioClipName)
	{
		var clipName = new LocalizedAudioClipName();
		clipName.Language = language;
		clipName.ClipName = audioClipName;
		return clipName;
	}

	/// <summary>
	/// Returns an entry tagged with the Default language and a null ClipName. Each mission type in
	/// BuildList adds it as the second clip, after its English-named clip.
	/// </summary>
	private LocalizedAudioClipName GetDefaultLocalizedAudioClipName() {
		return GetLocalizedAudioClipName(Default, null);
    }
}
