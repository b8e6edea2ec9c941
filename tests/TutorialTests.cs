/*
 * Checks how tutorials from the Resources TutorialController start, move through their pages, lock
 * parts of the interface and stay done across restarts. Two tests build bare scenes after
 * EngineLoop.Reset, while the others start the whole game through StartGame and remove its App
 * with EndGame. Triggers are components wired by their private fields through World.Scene, and
 * EngineLoop.RunFor advances time so delays, distances and experience take effect. Whether a
 * tutorial was viewed outlives a reset through PlayerPrefs, so clearPlayerPrefs decides whether a
 * test begins with nothing viewed.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

using static Tests.World;

namespace Tests
{
    /// <summary>First-run guidance: tutorials of the Resources TutorialController, their start conditions and locks.</summary>
    public class TutorialTests
    {
        static Tutorial Tutorial(string id) => TutorialController.Instance.GetTutorial(id);
        /// <summary>
        /// Page index 0 unless given; a TutorialTarget is placed for each page a test shows.
        /// </summary>
        static TutorialPage Page(string id, int index = 0) => Tutorial(id).PageList[index];
        static UILabel Label(string name) => GameObject.Find(name)?.GetComponent<UILabel>();

        // A first run of the game, from the player's start to the drive scene with the mock robot online.
        static void StartGame()
        {
            // Clearing PlayerPrefs leaves every tutorial unviewed, as on a first run.
            EngineLoop.Reset(clearPlayerPrefs: true);
            // After a reset the SDK's bridge pump is gone; asking for it brings it back.
            World.DropRobots();
            // The player's input is a single quit line.
            Start.Player.Run(new System.IO.StringReader("quit\n"), new System.IO.StringWriter());
        }

        static void EndGame()
        {
            // Destroying App and running a frame removes the game before the next test.
            Object.Destroy(GameObject.Find("App"));
            EngineLoop.RunFrame(1f / 60f);
        }

        [Fact]
        public void TheFirstTutorialStartsAfterItsDelayAdvancesByClickAndUnlocksItsElementsWhenComplete()
        {
            EngineLoop.Reset(clearPlayerPrefs: true);
            var drive = Tutorial("drive");
            Scene("DriveTarget", (typeof(TutorialTarget), "m_editorPage", Page("drive")));
            Scene("DriveGoTarget", (typeof(TutorialTarget), "m_editorPage", Page("drive", 1)));
            // The joystick sits under a Hud locked until the drive tutorial finishes, so it starts
            // disabled.
            var joystick = Scene("Joystick", (typeof(BoxCollider), null, null), (typeof(JoystickTouch), "m_puckObject", new GameObject("Puck").transform));
            joystick.transform.parent = Scene("Hud", (typeof(LockUntilTutorialFinishes), "m_editorTutorial", drive)).transform;
            // Starts drive after a 2-second delay: nothing at 1 second, started after 1 + 1.1 =
            // 2.1 seconds.
            Scene("FirstRun", (typeof(StartTutorialAfterTutorialAndDelay), "m_tutorialToShow", drive), (typeof(StartTutorialAfterTutorialAndDelay), "m_editorDelay", 2f));
            EngineLoop.RunFor(1f);
            Assert.Null(TutorialController.Instance.CurrentTutorial);
            Assert.False(joystick.GetComponent<JoystickTouch>().enabled);

            EngineLoop.RunFor(1.1f);
            Assert.Same(drive, TutorialController.Instance.CurrentTutorial);
            Assert.Equal("TUTORIAL_DRIVE_1", Label("TutorialText").text);

            // Continue moves to the second text; each dismiss needs a frame before the next page
            // or the end shows.
            UICamera.Click(GameObject.Find("TutorialContinue"), 0, Vector2.zero);
            Assert.Equal("TUTORIAL_DRIVE_2", Label("TutorialText").text);
            UICamera.Click(GameObject.Find("TutorialDismiss"), 0, Vector2.zero);
            EngineLoop.RunFrame(1f / 60f);
            Assert.Equal("TUTORIAL_DRIVE_GO", Label("TutorialText").text);
            UICamera.Click(GameObject.Find("TutorialDismiss"), 0, Vector2.zero);
            EngineLoop.RunFrame(1f / 60f);

            // Once complete the tutorial's label is gone, the lock releases the joystick and the
            // tutorial counts as viewed.
            Assert.Null(TutorialController.Instance.CurrentTutorial);
            Assert.Null(Label("TutorialText"));
            Assert.True(joystick.GetComponent<JoystickTouch>().enabled);
            Assert.True(TutorialController.Instance.TutorialHasBeenViewed(drive));
        }

        [Fact]
        public void ACompletedTutorialIsNotShownAgainAfterARestartButACancelledOneIs()
        {
            EngineLoop.Reset(clearPlayerPrefs: true);
            Scene("AimTarget", (typeof(TutorialTarget), "m_editorPage", Page("aim")));
            Scene("BoostTarget", (typeof(TutorialTarget), "m_editorPage", Page("boost")));
            var aimButton = Scene("AimButton", (typeof(StartTutorialButton), "m_tutorial", Tutorial("aim")));
            var boostButton = Scene("BoostButton", (typeof(StartTutorialButton), "m_tutorial", Tutorial("boost")));
            EngineLoop.RunFrame(1f / 60f);

            UICamera.Click(aimButton, 0, Vector2.zero);
            Assert.Equal("TUTORIAL_AIM", Label("TutorialText").text);
            // Dismissing aim completes it; boost is then cancelled by CancelCurrentTutorialOnStart
            // and so is not counted as viewed.
            UICamera.Click(GameObject.Find("TutorialDismiss"), 0, Vector2.zero);
            UICamera.Click(boostButton, 0, Vector2.zero);
            Assert.Same(Tutorial("boost"), TutorialController.Instance.CurrentTutorial);
            Scene("Store", (typeof(CancelCurrentTutorialOnStart), null, null));
            EngineLoop.RunFrame(1f / 60f);
            Assert.Null(TutorialController.Instance.CurrentTutorial);
            Assert.False(TutorialController.Instance.TutorialHasBeenViewed(Tutorial("boost")));

            // A restart: every object goes, the PlayerPrefs stay, and the controller is loaded again.
            EngineLoop.Reset();
            // After the restart the completed aim is refused and the cancelled boost may start.
            Assert.False(TutorialController.Instance.StartTutorial("aim"));
            Assert.True(TutorialController.Instance.StartTutorial("boost"));
        }

        [Fact]
        public void AfterTheDriveTutorialTheNextStartsOnceTheRobotHasDrivenItsDistance()
        {
            StartGame();
            // The game made the controller on its way to the drive scene.
            Assert.NotNull(GameObject.Find("TutorialController(Clone)"));
            var drive = Tutorial("drive");
            // Aim waits for drive to end and then for 100 units of driving.
            Scene("AimAfterDriving", (typeof(StartTutorialAfterTutorialAndDriveDistance), "m_tutorialToWaitFor", drive),
                (typeof(StartTutorialAfterTutorialAndDriveDistance), "m_tutorialToShow", Tutorial("aim")),
                (typeof(StartTutorialAfterTutorialAndDriveDistance), "m_driveDistance", 100f));
            EngineLoop.RunFrame(1f / 60f);
            Assert.True(TutorialController.Instance.StartTutorial(drive));
            drive.EndTutorial();
            // Ending drive alone starts nothing.
            EngineLoop.RunFor(1f);
            Assert.Null(TutorialController.Instance.CurrentTutorial);

            var driveControl = SpheroApp.Instance.DriveControl;
            driveControl.Drive(new Vector2(0f, 1f));
            // Driving straight ahead until a tutorial appears covers the distance; the drive is
            // stopped before the check.
            World.RunUntil(() => TutorialController.Instance.CurrentTutorial != null, 5f);
            driveControl.Stop();

            Assert.Same(Tutorial("aim"), TutorialController.Instance.CurrentTutorial);
            EndGame();
        }

        [Fact]
        public void ALevelUpStartsItsTutorialAndTheTutorialMissionThenHaltsItForTheChallengeTutorial()
        {
            StartGame();
            var drive = Tutorial("drive");
            // Challenges are offered 1 second after drive ends, and the challenges tutorial starts
            // once the tutorial mission is available; missions stop every tutorial except that
            // one.
            Scene("Challenges", (typeof(ChallengeIntervalStart), "m_startAfterTutorial", drive), (typeof(ChallengeIntervalStart), "m_delayAfterTutorial", 1f),
                (typeof(StartTutorialWhenTutorialMissionAvailable), "m_tutorial", Tutorial("challenges")));
            Scene("LevelUp", (typeof(StartTutorialOnLevelUp), "m_tutorial", Tutorial("levelup")));
            Scene("Missions", (typeof(StopTutorialsDuringMissions), "m_exceptions", new[] { Tutorial("challenges") }));
            EngineLoop.RunFrame(1f / 60f);
            Assert.True(TutorialController.Instance.StartTutorial(drive));
            drive.EndTutorial();
            EngineLoop.RunFor(1.1f);
            Assert.Null(TutorialController.Instance.CurrentTutorial);

            // The tutorial mission is offered from level 2.1; the picker looks on the next experience after the level-up.
            SpheroApp.Instance.Sphero.SoulControl.AddExperienceMinutes(20);
            EngineLoop.RunFrame(1f / 60f);
            Assert.Same(Tutorial("levelup"), TutorialController.Instance.CurrentTutorial);
            SpheroApp.Instance.Sphero.SoulControl.AddExperienceMinutes(1);
            EngineLoop.RunFrame(1f / 60f);

            Assert.Contains(MissionControl.Instance.TutorialChallenge, MissionControl.Instance.AvailableChallenges);
            Assert.Same(Tutorial("challenges"), TutorialController.Instance.CurrentTutorial);

            // The tutorial mission keeps its own tutorial running and refuses any other while it runs.
            MissionControl.Instance.StartChallenge(MissionControl.Instance.TutorialChallenge);
            Assert.Same(Tutorial("challenges"), TutorialController.Instance.CurrentTutorial);
            Tutorial("challenges").EndTutorial();
            // While the mission runs another tutorial is refused even with none showing.
            Assert.False(TutorialController.Instance.StartTutorial("boost"));
            EndGame();
        }
    }
}
