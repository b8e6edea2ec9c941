/*
 * Plays the supply-drop treasure hunt through the app's own objects with the mock robot. It covers
 * starting a drop from its button after the preparation countdown, the hot/cold pings as the robot
 * nears a treasure, and digging. It checks that results are claimed into the soul when the drop
 * ends, along with the rules around the tutorial drop, abandoning and other tutorials. Scenes are
 * built with World.Scene from (component type, field, value) tuples, a null field meaning the
 * component is only added. StartDrop and DriveOntoTreasure move the robot by running engine time,
 * so results are read only after RunFor or RunFrame; Dispose resets the engine between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RennoVex;
using UnityEngine;
using Xunit;

using static Tests.World;

namespace Tests
{
    /// <summary>The supply-drop treasure hunt, on the app the player starts, with the mock robot as the device.</summary>
    public class SupplyDropTests : IDisposable
    {
        const float Frame = 1f / 60f;

        // The app as the player starts it, its robot online; the app's loader has put up the supply drop.
        static SupplyDrop StartGame()
        {
            World.StartGame();
            return SupplyDrop.Instance;
        }

        public void Dispose() => EngineLoop.Reset();

        // Starts a drop and runs until the robot's first locator reading has placed the field around it.
        static TreasureDistanceReporter StartDrop(SupplyDrop drop, SupplyDrop.KnownConfigurations configuration)
        {
            drop.StartGameWithKnownConfiguration(configuration);
            EngineLoop.RunFor(0.5f);
            return drop.TreasureDistanceReporter;
        }

        // Steers the robot, reading by reading, to the middle of the treasure disc nearest to it (found by the field's distances).
        static void DriveOntoTreasure(TreasureDistanceReporter reporter)
        {
            var field = reporter.TreasureField;
            var inside = new List<Vector2>();
            // Samples a square grid 2.5 apart across the field and keeps the points inside a
            // treasure (distance at or below zero); with FieldMaxRadius 100 that is 81 by 81
            // points.
            for (float x = -field.FieldMaxRadius; x <= field.FieldMaxRadius; x += 2.5f)
                for (float y = -field.FieldMaxRadius; y <= field.FieldMaxRadius; y += 2.5f)
                    if (field.DistanceToNearestTreasure(field.FieldCenter + new Vector2(x, y)) <= 0f) inside.Add(field.FieldCenter + new Vector2(x, y));
            // First throws if no sample fell inside a treasure; points within 50 of the nearest
            // one are taken as its disc, and their average is its middle.
            var nearest = inside.OrderBy(p => (p - reporter.RobotPosition).sqrMagnitude).First();
            var disc = inside.Where(p => (p - nearest).magnitude < 50f).ToList();
            var target = new Vector2(disc.Average(p => p.x), disc.Average(p => p.y));

            var robot = SpheroApp.Instance.Sphero;
            // At most 100 steps of 0.1 seconds, ending once within 5 units of the target.
            for (int i = 0; i < 100 && (target - reporter.RobotPosition).magnitude > 5f; i++)
            {
                var to = target - reporter.RobotPosition;
                // Heading in degrees clockwise from +y: toward (1, 0) gives 90, toward (-1, 0)
                // gives -90 + 360 = 270; adding 360 and taking % 360 keeps it in 0 to 359.
                robot.Roll((int)(Mathf.Atan2(to.x, to.y) * Mathf.Rad2Deg + 360f) % 360, 0.2f);
                EngineLoop.RunFor(0.1f);
            }
            robot.Stop();
            // Half a second after stopping lets the readings after the stop come in before the
            // caller checks.
            EngineLoop.RunFor(0.5f);
        }

        static GameObject DigButton() => Scene("Dig", (typeof(BoxCollider), null, null), (typeof(SupplyDropDigButton), null, null));

        // ---- the jobs ----

        [Fact]
        public void TheSupplyDropButtonStartsTheTutorialDropAfterThePreparationCountdown()
        {
            var drop = StartGame();
            // The preparation screen and the drop screens are wired by their private fields, and
            // DropStart holds both.
            var preparation = Scene("Preparation", (typeof(ChallengePreparationUI), null, null)).GetComponent<ChallengePreparationUI>();
            var panel = new GameObject("DropPanel");
            var dropPreparation = Scene("DropPreparation", (typeof(SupplyDropPreparationUI), "m_challengePreparationUi", preparation),
                (typeof(SupplyDropPreparationUI), "m_panel", panel)).GetComponent<SupplyDropPreparationUI>();
            Scene("DropStart", (typeof(SupplyDropStartUIConfiguration), "m_challengePreparationUi", preparation),
                (typeof(SupplyDropStartUIConfiguration), "m_supplyDropPreparationUi", dropPreparation));
            var button = Scene("DropButton", (typeof(BoxCollider), null, null), (typeof(SupplyDropButton), null, null));
            EngineLoop.RunFrame(Frame);

            // The click only prepares: the drop's mission is handed to the preparation screen and
            // the drop panel shows, but the drop is not yet running.
            UICamera.Click(button, 0, Vector2.zero);
            Assert.Same(drop.Mission, preparation.Mission);
            Assert.True(panel.activeSelf);
            Assert.False(drop.IsRunning);

            preparation.StartChallenge();
            // 3.5 seconds covers the countdown after StartChallenge.
            EngineLoop.RunFor(3.5f);

            Assert.True(drop.IsRunning);
            Assert.IsType<TutorialTreasureDistanceReporter>(drop.TreasureDistanceReporter);   // a first drop is the tutorial one
            Assert.Equal("supplydrop", TutorialController.Instance.CurrentTutorial?.Id);
        }

        [Fact]
        public void DrivingTheRobotTowardATreasureMakesTheHotColdFeedbackHotter()
        {
            var drop = StartGame();
            // The pings are heard through this listener; the test reads the last clip played from
            // the AudioSource on it.
            new GameObject("Listener").AddComponent<AudioListener>();
            Scene("DropSounds", (typeof(SupplyDropSounds), "m_farSound", Resources.Load<AudioClip>("Far")),
                (typeof(SupplyDropSounds), "m_warmSound", Resources.Load<AudioClip>("Warm")),
                (typeof(SupplyDropSounds), "m_hotSound", Resources.Load<AudioClip>("Hot")),
                (typeof(SupplyDropSounds), "m_burningSound", Resources.Load<AudioClip>("Burning")));
            EngineLoop.RunFrame(Frame);
            var reporter = StartDrop(drop, SupplyDrop.KnownConfigurations.Standard);
            var pings = GameObject.Find("Listener").GetComponent<AudioSource>();
            float before = reporter.ComputeTreasureDistanceNormalized();
            // At the start the robot is not on a treasure, so the first ping is Far or Warm and
            // digging isn't allowed.
            Assert.Contains(pings.lastOneShot.name, new[] { "Far", "Warm" });
            Assert.False(reporter.CanDigForTreasure());

            DriveOntoTreasure(reporter);
            EngineLoop.RunFor(3f);   // the next ping

            // The normalized distance shrinks, digging is now allowed and the ping is the hottest
            // clip.
            Assert.True(reporter.ComputeTreasureDistanceNormalized() < before);
            Assert.True(reporter.CanDigForTreasure());
            Assert.Equal("Burning", pings.lastOneShot.name);
        }

        [Fact]
        public void DiggingOnATreasureFindsItAndShowsItsAlert()
        {
            var drop = StartGame();
            var dig = DigButton();
            var found = new List<SupplyDropTreasure>();
            // Every find is recorded, so Assert.Single below also checks that the dig found
            // exactly one treasure.
            drop.OnTreasureFound += found.Add;
            var reporter = StartDrop(drop, SupplyDrop.KnownConfigurations.Tutorial);
            DriveOntoTreasure(reporter);

            UICamera.Click(dig, 0, Vector2.zero);

            var treasure = Assert.Single(found);
            Assert.Equal(new[] { treasure }, drop.CurrentResults);
            Assert.Same(treasure, UnityEngine.Object.FindObjectOfType<SupplyDropTreasureAlert>().Treasure);
            Assert.False(reporter.CanDigForTreasure());   // dug up: the tutorial's one treasure is gone
        }

        [Fact]
        public void WhenTheDropEndsItsTreasuresAreClaimedIntoTheSoulAndShownOnTheRewardNotice()
        {
            var drop = StartGame();
            var dig = DigButton();
            // The notice's two foregrounds and fade tweens are fresh objects; the label reads its
            // text from the notice.
            var notice = Scene("Notice", (typeof(UIPanel), null, null), (typeof(SupplyDropRewardNotice), "m_linkingForeground", new GameObject("Linking").AddComponent<UIWidget>()),
                (typeof(SupplyDropRewardNotice), "m_rewardForeground", new GameObject("Reward").AddComponent<UIWidget>()),
                (typeof(SupplyDropRewardNotice), "m_alphaTweenIn", new GameObject("In").AddComponent<TweenAlpha>()),
                (typeof(SupplyDropRewardNotice), "m_alphaTweenOut", new GameObject("Out").AddComponent<TweenAlpha>())).GetComponent<SupplyDropRewardNotice>();
            var label = Scene("RewardText", (typeof(UILabel), null, null), (typeof(RewardDescriptionLabel), "m_rewardNotice", notice)).GetComponent<UILabel>();
            var soul = SpheroApp.Instance.Sphero.SoulControl;
            // Cores before the drop, to compare after the claim.
            uint cores = soul.Cores;
            IEnumerable<SupplyDropTreasure> ended = null;
            drop.OnGameEnded += t => ended = t;
            DriveOntoTreasure(StartDrop(drop, SupplyDrop.KnownConfigurations.Tutorial));
            UICamera.Click(dig, 0, Vector2.zero);
            var treasure = drop.CurrentResults.Single();

            EngineLoop.RunFor(60f);   // the tutorial drop's time runs out
            Assert.False(drop.IsRunning);
            Assert.Equal(new[] { treasure }, ended);
            // Claiming adds the treasure's cores to the soul and unlocks its trick if it has one,
            // and the tutorial is marked done.
            Assert.Equal(cores + (uint)treasure.Cores, soul.Cores);
            if (!string.IsNullOrEmpty(treasure.TrickName)) Assert.True(SpheroApp.Instance.TrickControl.GetTrickById(treasure.TrickName).IsUnlocked);
            Assert.False(SpheroApp.Instance.SettingsControl.NeedsSupplyDropTutorial);

            EngineLoop.RunFor(2.5f);   // "linking", then the reward
            // The label shows the trick's name, or for a cores-only treasure a plus sign and the
            // count: 5 cores gives "+5".
            Assert.Equal(string.IsNullOrEmpty(treasure.TrickName) ? "+" + treasure.Cores : treasure.TrickName, label.text);
        }

        // ---- the rules they rest on ----

        [Fact]
        public void DiggingFarFromEveryTreasureFindsNothing()
        {
            var drop = StartGame();
            var dig = DigButton();
            // The dig happens where the drop started the robot, before any driving.
            var reporter = StartDrop(drop, SupplyDrop.KnownConfigurations.Tutorial);
            float distance = reporter.ComputeTreasureDistanceNormalized();

            UICamera.Click(dig, 0, Vector2.zero);

            Assert.Empty(drop.CurrentResults);
            Assert.Equal(distance, reporter.ComputeTreasureDistanceNormalized());   // the treasure is still there
        }

        [Fact]
        public void OnceTheTutorialDropIsDoneTheButtonStartsTheStandardDrop()
        {
            var drop = StartGame();
            StartDrop(drop, SupplyDrop.KnownConfigurations.Tutorial);
            // The tutorial drop runs while the settings still ask for it; the 60 seconds below end
            // it and clear the flag.
            Assert.True(SpheroApp.Instance.SettingsControl.NeedsSupplyDropTutorial);
            EngineLoop.RunFor(60f);
            var preparation = Scene("Preparation", (typeof(ChallengePreparationUI), null, null)).GetComponent<ChallengePreparationUI>();
            Scene("DropStart", (typeof(SupplyDropStartUIConfiguration), "m_challengePreparationUi", preparation),
                (typeof(SupplyDropStartUIConfiguration), "m_supplyDropPreparationUi", new GameObject("DropPreparation").AddComponent<SupplyDropPreparationUI>()));
            EngineLoop.RunFrame(Frame);

            // StartSupplyDrop plays the part of the button; with the tutorial done the drop chosen
            // is the standard one.
            SupplyDropStartUIConfiguration.Instance.StartSupplyDrop();
            preparation.StartChallenge();
            EngineLoop.RunFor(3.5f);

            Assert.True(drop.IsRunning);
            Assert.IsNotType<TutorialTreasureDistanceReporter>(drop.TreasureDistanceReporter);
        }

        [Fact]
        public void AbandoningTheDropFromItsCancelDialogEndsIt()
        {
            var drop = StartGame();
            int ended = 0;
            drop.OnGameEnded += t => ended++;
            StartDrop(drop, SupplyDrop.KnownConfigurations.Standard);

            drop.Mission.Pause();   // the dialog is up
            // While the mission is paused even 100 seconds do not end the drop.
            EngineLoop.RunFor(100f);
            Assert.True(drop.IsRunning);
            // Failing the mission with the abort reason ends the drop, firing OnGameEnded a single
            // time.
            drop.Mission.FailChallenge("MISSION_ABORTED", MissionIconId.Abandoned);

            Assert.False(drop.IsRunning);
            Assert.Equal(1, ended);
        }

        [Fact]
        public void DuringADropOnlyTheSupplyDropTutorialMayStart()
        {
            var drop = StartGame();
            var tutorials = TutorialController.Instance;
            // The suppressor is tied to the app's TutorialReporter object, the reporter of the
            // tutorial drop.
            Scene("Suppress", (typeof(SupplyDropSuppressesTutorials), "m_tutorialDistanceReporter",
                GameObject.Find("TutorialReporter").GetComponent<TutorialTreasureDistanceReporter>()));
            EngineLoop.RunFrame(Frame);
            StartDrop(drop, SupplyDrop.KnownConfigurations.Standard);

            // During a standard drop another tutorial is refused but the supply-drop one may
            // start; it is stopped before the drop is abandoned, after which aim may start again.
            Assert.False(tutorials.StartTutorial("aim"));
            Assert.True(tutorials.StartTutorial("supplydrop"));
            tutorials.StopCurrentTutorial();
            drop.Mission.FailChallenge("MISSION_ABORTED", MissionIconId.Abandoned);
            Assert.True(tutorials.StartTutorial("aim"));
        }
    }
}
