/*
 * Checks the challenge flow in two ways. MissionTests starts the whole game for each test, drives
 * it with EngineLoop frames and UI clicks, and resets the loop afterwards. Each of its tests calls
 * ReceiveChallenges first, because challenges are only offered once the level has risen and
 * ChallengeIntervalStart exists. MissionRuleTests builds Mission objects by hand, advancing mock
 * goal parts and calling Update with seconds. It checks completion, failure, pausing, shake
 * counting, epic phases, availability, and that the manager records a completion before it offers
 * the reward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MockClasses;
using RennoVex;
using RennoVex.Internal.Mock;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The challenge jobs, on the game as the player starts it with the mock robot connected.</summary>
    public class MissionTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so every test starts the game afresh.
        /// </summary>
        public MissionTests()
        {
            World.StartGame();
        }

        /// <summary>
        /// xUnit calls Dispose after each test, and resetting the loop keeps one test's objects and
        /// timers from reaching the next test.
        /// </summary>
        public void Dispose() => EngineLoop.Reset();

        static MissionControl Missions => MissionControl.Instance;

        /// <summary>
        /// The components in before are added ahead of T, so they are already on the object when T
        /// is added.
        /// </summary>
        static T Make<T>(string name, params Type[] before) where T : Component
        {
            var go = new GameObject(name);
            foreach (var type in before) go.AddComponent(type);
            return go.AddComponent<T>();
        }

        static void Click(Component c) => UICamera.Click(c.gameObject, 0, Vector2.zero);

        /// <summary>
        /// The player reaches level 4 (driving minutes, as the game's AddXP button adds them) and the scene's
        /// ChallengeIntervalStart starts receiving challenges. The mock robot reports model 0, so the Ollie model
        /// is set for the drive-distance challenges.
        /// </summary>
        static void ReceiveChallenges()
        {
            var xp = Make<AddXP>("XP");
            // World.SetField writes the private field by name before the click, so the click adds
            // 60 driving minutes.
            World.SetField(xp, "m_driveMinutes", 60);
            Click(xp);
            Missions.SpheroModelNumber = (int)RobotModelNumbers.Ollie;
            Make<ChallengeIntervalStart>("Challenges");
            // One frame lets the new ChallengeIntervalStart run and fill AvailableChallenges.
            EngineLoop.RunFrame(1f / 60f);
        }

        /// <summary>
        /// First throws if no offered challenge has the id, so a missing challenge fails the test
        /// right there.
        /// </summary>
        static Mission Available(string id) => Missions.AvailableChallenges.First(m => m.Id == id);

        [Fact]
        public void ADriveDistanceChallengeIsPickedPreparedAndStartedAfterTheCountdown()
        {
            ReceiveChallenges();
            var driveDistance = Available(MissionManager.DRIVE_DISTANCE_ID);
            var preparation = Make<ChallengePreparationUI>("Preparation");
            var prepare = Make<ChallengePreparationButton>("Prepare", typeof(BoxCollider));
            World.SetField(prepare, "m_preparationUi", preparation);
            var go = Make<ChallengePreparationConfirmationButton>("Go", typeof(BoxCollider));
            World.SetField(go, "m_preparationUi", preparation);
            var select = Make<ChallengeSelectUI>("Select", typeof(BoxCollider), typeof(UIToggleButton), typeof(UILabel),
                typeof(UISprite), typeof(ChallengeIconSprite), typeof(PaletteButton), typeof(ChallengeButton));
            World.SetField(select, "m_preparationButton", prepare);
            // The button's index is the challenge's position in the offered list; the label check
            // below confirms that after one frame the button shows that challenge's name.
            World.SetField(select.GetComponent<ChallengeButton>(), "m_index", Missions.AvailableChallenges.IndexOf(driveDistance));
            EngineLoop.RunFrame(1f / 60f);
            Assert.Equal(driveDistance.Name, select.GetComponent<UILabel>().text);

            // The order matters: select the challenge, open preparation, then confirm with Go,
            // which starts the countdown.
            Click(select);
            Click(prepare);
            Assert.Same(driveDistance, preparation.Mission);
            Assert.True(ChallengePreparationUI.UIActive);
            Click(go);
            // The countdown ends between 2.9 and 3.1 seconds after Go, so the mission is not
            // current yet and becomes current after 0.2 more seconds.
            EngineLoop.RunFor(2.9f);
            Assert.Null(Missions.CurrentMission);
            EngineLoop.RunFor(0.2f);

            Assert.Same(driveDistance, Missions.CurrentMission);
            Assert.True(driveDistance.IsStarted);
            Assert.False(ChallengePreparationUI.UIActive);
        }

        [Fact]
        public void DrivingCompletesTheDriveDistanceChallengeAndItsRewardReachesTheSoul()
        {
            ReceiveChallenges();
            var app = SpheroApp.Instance;
            var soul = app.Sphero.SoulControl;
            Make<UIStateManager>("UIState");
            var rewards = Make<ChallengeCompleteListener>("ChallengeComplete");
            EngineLoop.RunFrame(1f / 60f);
            var driveDistance = Available(MissionManager.DRIVE_DISTANCE_ID);
            var cores = soul.Cores;
            // Level and progress are summed into one number, for example level 4 at progress 0.5
            // gives 4.5, so the XP from the reward can be checked as a rise.
            var level = app.LevelControl.Level + app.LevelControl.LevelProgress;

            Missions.StartChallenge(driveDistance);
            app.DriveControl.Drive(0, 1f);
            EngineLoop.RunFor(5f);
            // Five seconds into the drive, the ratio lies strictly inside 0.2 to 0.8, which shows
            // the challenge is partway done and not finished or untouched.
            Assert.InRange(driveDistance.GoalProgress.ProgressRatio, 0.2f, 0.8f);
            // The total reaches 15 seconds of driving, and this completes the challenge.
            EngineLoop.RunFor(10f);

            Assert.Null(Missions.CurrentMission);
            // The listener only holds the reward; it reaches the soul after
            // ClaimChallengeRewardOnStart exists and 3.1 seconds pass.
            Assert.True(rewards.HasReward);
            Make<ClaimChallengeRewardOnStart>("Claim");
            EngineLoop.RunFor(3.1f);
            Assert.Equal(cores + 300, soul.Cores);
            Assert.True(app.LevelControl.Level + app.LevelControl.LevelProgress > level);
            // A completed challenge is no longer offered.
            Assert.DoesNotContain(driveDistance, Missions.AvailableChallenges);

            // A mission with no field on the soul (drive inverted) writes nothing over the recorded levels.
            var recorded = soul.SuperSecretFlagsBank2;
            // Level 2 is recorded for drive inverted, and the bank is compared with its value from
            // before the call.
            new SoulChallengeCompletionRecorder(soul).RecordChallengeCompletion(MissionManager.DRIVE_INVERTED_ID, 2);
            Assert.Equal(recorded, soul.SuperSecretFlagsBank2);
        }

        [Fact]
        public void ACrashChallengeCountsABumpAndFailsWhenItsTimeRunsOut()
        {
            ReceiveChallenges();
            Make<UIStateManager>("UIState");
            var failures = Make<ChallengeFailedListener>("ChallengeFailed");
            EngineLoop.RunFrame(1f / 60f);
            var crash = Available(MissionManager.CRASH_ID);

            Missions.StartChallenge(crash);
            // The bump is sent to the native mock found by the connected robot's identifier, which
            // counts as one crash.
            MockNativeRobot.WithIdentifier(SpheroApp.Instance.Sphero.Identifier).Bump();
            // At 14.9 seconds the 15-second limit has not run out; 0.2 more seconds crosses it.
            EngineLoop.RunFor(14.9f);
            Assert.Same(crash, Missions.CurrentMission);
            Assert.Equal(0.5f, crash.GoalProgress.ProgressRatio); // one crash of two
            EngineLoop.RunFor(0.2f);

            Assert.Null(Missions.CurrentMission);
            Assert.Same(crash, failures.Challenge);
            Assert.Equal("MISSION_FAILED_TIME_LIMIT", failures.FailureReason);
            // Unlike a completed challenge, a failed one stays offered.
            Assert.Contains(crash, Missions.AvailableChallenges);
        }

        [Fact]
        public void AShakeOfTheBallCountsForAShakeChallenge()
        {
            ReceiveChallenges();
            var shake = Available(MissionManager.SHAKE_ID);

            Missions.StartChallenge(shake);
            EngineLoop.RunFor(0.5f);
            MockNativeRobot.WithIdentifier(SpheroApp.Instance.Sphero.Identifier).Shake(3f);
            EngineLoop.RunFor(0.5f);
            Assert.True(shake.GoalProgress.ProgressRatio > 0f);
        }

        [Fact]
        public void ThePauseScreenHoldsTheChallengeUntilResumedAndRetryStartsItAgain()
        {
            ReceiveChallenges();
            var crash = Available(MissionManager.CRASH_ID);
            // Time on the view monitor counts down. The crash limit starts near 15, so it reads 14
            // after one running second, stays at 14 through a 5-second pause, and reads 13 after
            // one second resumed.
            var view = Missions.ChallengeViewMonitor;
            var pauseButton = Make<ChallengePauseButton>("PauseButton", typeof(BoxCollider));
            // The screen is copied from a template kept inactive, its parameter view inside it.
            var template = new GameObject("Pause");
            // The template stays inactive so it does no work itself; each pause click makes an
            // active copy of it.
            template.SetActive(false);
            var parameters = Make<ShowPauseScreenChallengeParameters>("Parameters", typeof(ChallengeParameterViewBehaviour));
            parameters.transform.parent = template.transform;
            World.SetField(pauseButton, "m_pauseUi", template.AddComponent<ChallengePauseUI>());
            World.SetField(template.GetComponent<ChallengePauseUI>(), "m_parametersView", parameters);
            ChallengePauseUI Pause()
            {
                Click(pauseButton);
                // FindObjectsOfTypeAll also returns inactive objects, so the template is excluded,
                // and Single fails unless the click made exactly one copy.
                return Resources.FindObjectsOfTypeAll<ChallengePauseUI>().Single(p => p.gameObject != template);
            }
            T Button<T>(ChallengePauseUI pause) where T : Component
            {
                // Each button is pointed at a given pause-screen copy, since a button acts on the
                // screen in its m_pauseUi field.
                var button = Make<T>(typeof(T).Name, typeof(BoxCollider));
                World.SetField(button, "m_pauseUi", pause);
                return button;
            }
            Missions.StartChallenge(crash);
            EngineLoop.RunFor(1f);

            var paused = Pause();
            EngineLoop.RunFor(5f);
            Assert.InRange(view.Time, 13.95f, 14.05f);
            // The true argument also includes inactive labels; the texts are the crash count of
            // zero out of two, and the time left.
            Assert.Equal(new[] { "0/2", "0:14" }, paused.GetComponentsInChildren<UILabel>(true).Select(l => l.text));
            Click(Button<ChallengeResumeButton>(paused));
            EngineLoop.RunFor(1f);
            Assert.InRange(view.Time, 12.95f, 13.05f);

            // A second pause gives a new copy, and retry restarts the crash challenge, so after
            // 0.5 seconds the clock reads about 14.5 rather than continuing from 13.
            Click(Button<ChallengePauseRetryButton>(Pause()));
            EngineLoop.RunFor(0.5f);
            Assert.Same(crash, Missions.CurrentMission);
            Assert.InRange(view.Time, 14.45f, 14.55f);
        }
    }

    /// <summary>The rules the challenge jobs rest on: goals and constraints, timers, availability.</summary>
    public class MissionRuleTests
    {

        /// <summary>
        /// The mission has one mock goal needing the given number of advances and one time-limit
        /// constraint counted in milliseconds.
        /// </summary>
        static Mission StepsWithinTimeLimit(int steps, int milliseconds, out MockChallengePart goal, out TimeLimitMissionPart limit)
        {
            var mission = new Mission { Id = MissionManager.CRASH_ID, CompletionLevel = 1 };
            goal = new MockChallengePart { Goal = steps };
            limit = new TimeLimitMissionPart { Goal = milliseconds };
            mission.AddGoal(goal);
            mission.AddConstraint(limit);
            return mission;
        }

        [Fact]
        public void AMissionCompletesWhenEveryGoalIsReached()
        {
            var mission = StepsWithinTimeLimit(2, 5000, out var goal, out _);
            var second = new MockChallengePart { Goal = 1 };
            mission.AddGoal(second);
            var completed = 0;
            mission.CompletedEvent += (s, e) => completed++;

            mission.Start();
            goal.Advance();
            goal.Advance();
            Assert.Equal(0, completed);
            // The ratio counts steps across goals, not finished goals: two of three steps gives
            // 2/3, compared to three places, even though one of the two goals is done.
            Assert.Equal(2f / 3f, mission.GoalProgress.ProgressRatio, 3);
            second.Advance();

            Assert.Equal(1, completed);
            // Completing the mission also stops it.
            Assert.False(mission.IsStarted);
        }

        [Fact]
        public void AMissionFailsWhenItsTimeLimitRunsOutWithTheLimitsReasonAndIcon()
        {
            var mission = StepsWithinTimeLimit(3, 2000, out var goal, out var limit);
            MissionFailedEventArgs failure = null;
            mission.FailedEvent += (s, e) => failure = e;

            mission.Start();
            goal.Advance();
            // Update takes seconds while the limit counts milliseconds, so 1.5 seconds becomes
            // 1500.
            mission.Update(1.5f);
            Assert.Null(failure);
            Assert.Equal(1500, limit.CurrentProgress);
            Assert.Equal("0:01", MissionFactory<Mission>.GetCurrentTimeString(limit));
            // 1500 + 600 = 2100 passes the 2000 ms goal, so the mission fails with the limit
            // part's message and icon.
            mission.Update(0.6f);

            Assert.Same(mission, failure.Mission);
            Assert.Equal("MISSION_FAILED_TIME_LIMIT", failure.Message);
            Assert.Equal(MissionIconId.TimeLimitPart, failure.Icon);
            Assert.False(mission.IsStarted);
        }

        [Fact]
        public void PausingStopsTheClockAndTheGoalsAndRestartingBeginsAgain()
        {
            var mission = StepsWithinTimeLimit(3, 2000, out var goal, out var limit);
            mission.Start();
            goal.Advance();
            mission.Update(0.5f);

            mission.Pause();
            // While paused, ten seconds of Update and an Advance both leave the progress
            // unchanged.
            mission.Update(10f);
            goal.Advance();
            Assert.Equal(500, limit.CurrentProgress);
            Assert.Equal(1, goal.CurrentProgress);

            mission.Resume();
            // After resuming, 500 + 250 = 750 ms.
            mission.Update(0.25f);
            Assert.Equal(750, limit.CurrentProgress);

            mission.Stop();
            // Stop followed by Start sets both the goal and the limit back to zero.
            mission.Start();
            Assert.Equal(0, limit.CurrentProgress);
            Assert.Equal(0, goal.CurrentProgress);
        }

        [Fact]
        public void AShakeCountsOnceTheAccelerationRisesAndFallsBack()
        {
            var accelerometer = new MockAccelerationMonitor();
            var shakes = new ShakeChallengePart(accelerometer, new MockShakeSoundPlayer()) { Goal = 2 };
            shakes.Start();
            accelerometer.SendAccelerationEvent(1f);
            // Rising through 1, 2.5 and 3 counts nothing yet; a shake counts when the value falls
            // back to 1, and the second rise to 2.5 and fall reaches the goal of 2.
            accelerometer.SendAccelerationEvent(2.5f);
            accelerometer.SendAccelerationEvent(3f);
            Assert.Equal(0, shakes.CurrentProgress);
            accelerometer.SendAccelerationEvent(1f);
            Assert.Equal(1, shakes.CurrentProgress);
            accelerometer.SendAccelerationEvent(2.5f);
            accelerometer.SendAccelerationEvent(1f);
            Assert.True(shakes.IsCompleted);
        }

        [Fact]
        public void AnEpicMissionPlaysItsPhasesInTurnAndFailsWhenAPhaseFails()
        {
            var first = StepsWithinTimeLimit(1, 5000, out var firstGoal, out _);
            var second = StepsWithinTimeLimit(1, 5000, out var secondGoal, out _);
            first.Description = "first";
            second.Description = "second";
            var epic = new EpicMission { Description = "epic" };
            // The epic takes the description of its current phase and gets its own back when the
            // last phase completes.
            epic.InitializeWithPhases(new[] { new MissionPhase { Mission = first }, new MissionPhase { Mission = second } });
            var completed = false;
            epic.CompletedEvent += (s, e) => completed = true;

            epic.Start();
            Assert.Equal("first", epic.Description);
            firstGoal.Advance();
            Assert.True(second.IsStarted);
            Assert.Equal("second", epic.Description);
            secondGoal.Advance();
            Assert.True(completed);
            Assert.Equal("epic", epic.Description);

            MissionFailedEventArgs failure = null;
            epic.FailedEvent += (s, e) => failure = e;
            // The epic is started again, and the first phase runs six seconds past its 5000 ms
            // limit; that phase's failure message becomes the epic's, and the epic stops.
            epic.Start();
            first.Update(6f);
            Assert.Equal("MISSION_FAILED_TIME_LIMIT", failure.Message);
            Assert.False(epic.IsStarted);
        }

        [Fact]
        public void ALevelIsAvailableOnceTheLevelBelowIsCompletedAndUntilItIsCompletedItself()
        {
            var recorder = new MockChallengeCompletionRecorder();
            // Both levels share one recorder, so recording level 1 changes what both of them
            // report.
            Mission Level(int level) => new Mission
            {
                Id = MissionManager.DRIVE_DISTANCE_ID, CompletionLevel = level,
                AvailabilityEvaluator = new MissionAvailabilityEvaluator(), CompletionRecorder = recorder
            };
            var first = Level(1);
            var second = Level(2);

            Assert.True(first.IsAvailable);
            Assert.False(second.IsAvailable);
            recorder.RecordChallengeCompletion(MissionManager.DRIVE_DISTANCE_ID, 1);
            Assert.False(first.IsAvailable);
            Assert.True(second.IsAvailable);
        }

        [Fact]
        public void AnEpicMissionNeedsEveryRequiredMissionLevel()
        {
            var recorder = new MockChallengeCompletionRecorder();
            var evaluator = new MultipleMissionAvailabilityEvaluator();
            // Crash must reach level 2 and shake level 1; with only crash recorded the epic is
            // still unavailable.
            evaluator.AddRequirement(MissionManager.CRASH_ID, 2);
            evaluator.AddRequirement(MissionManager.SHAKE_ID, 1);
            var epic = new EpicMission { AvailabilityEvaluator = evaluator, CompletionRecorder = recorder };

            recorder.RecordChallengeCompletion(MissionManager.CRASH_ID, 2);
            Assert.False(epic.IsAvailable);
            recorder.RecordChallengeCompletion(MissionManager.SHAKE_ID, 1);
            Assert.True(epic.IsAvailable);
        }

        [Fact]
        public void ModelNumbersLimitAMissionOnlyWhenTheyAreGiven()
        {
            // A mission with no model numbers accepts any model, here 0; one with numbers accepts
            // only those.
            var any = new Mission();
            var ollie = new Mission { CompatibleModelNumbers = new[] { (int)RobotModelNumbers.Ollie } };
            Assert.True(any.IsCompatibleWithModelNumber(0));
            Assert.True(ollie.IsCompatibleWithModelNumber((int)RobotModelNumbers.Ollie));
            Assert.False(ollie.IsCompatibleWithModelNumber((int)RobotModelNumbers.R2));
        }

        /// <summary>
        /// Player stands in for the level monitor; Gain sets the progress and raises the update
        /// event that the picker listens to.
        /// </summary>
        class Player : ILevelProgressMonitor
        {
            public int Level { get; set; }
            public float LevelProgress { get; set; }
            public event EventHandler<LevelProgressEventArgs> ExperienceUpdatedEvent;
            public void Gain(float progress) { LevelProgress = progress; ExperienceUpdatedEvent?.Invoke(this, new LevelProgressEventArgs { Progress = progress }); }
        }

        [Fact]
        public void TheManagerOffersMissionsAsTheLevelRisesAndRecordsACompletionBeforeTheReward()
        {
            // The checks before and after Gain(0.6) bracket the mission's XpLevel of 2.5: nothing
            // is offered at level 2 with no progress, and the mission is offered once the progress
            // is 0.6.
            var level = new Player { Level = 2 };
            var recorder = new MockChallengeCompletionRecorder();
            var picker = new MissionPicker(level);
            var mission = StepsWithinTimeLimit(1, 5000, out var goal, out _);
            mission.XpLevel = 2.5f;
            mission.CompletionRecorder = recorder;
            mission.AvailabilityEvaluator = new MissionAvailabilityEvaluator();
            picker.Missions.Add(mission);
            var manager = new MissionManager.Factory { ChallengePicker = picker }.Build();
            var ready = new List<Mission>();
            manager.MissionsAreReady += (s, e) => ready = e.AvailableChallenges.ToList();
            var recordedAtReward = -1;
            // The recorder is read at the moment the reward is raised, so a value of 1 shows the
            // completion was already recorded.
            manager.RewardIsAvailable += (s, e) => recordedAtReward = recorder.GetChallengeCompletionLevel(mission.Id);

            manager.Start();
            Assert.Empty(ready);
            level.Gain(0.6f);
            Assert.Equal(new[] { mission }, ready);

            manager.StartChallenge(mission);
            Assert.False(manager.IsStarted);
            Assert.True(manager.HasStartedChallenge);
            goal.Advance();

            Assert.Equal(1, recordedAtReward);
            // After completion there is no current challenge, and the only mission is no longer
            // offered.
            Assert.Null(manager.CurrentChallenge);
            Assert.False(manager.HasAvailableChallenges);
        }
    }
}
