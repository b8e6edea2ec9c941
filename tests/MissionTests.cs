using System;
using System.Collections.Generic;
using System.Linq;
using MockClasses;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MissionTests
    {
        // ---- the rules the challenge jobs rest on ----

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
            Assert.Equal(2f / 3f, mission.GoalProgress.ProgressRatio, 3);
            second.Advance();

            Assert.Equal(1, completed);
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
            mission.Update(1.5f);
            Assert.Null(failure);
            Assert.Equal(1500, limit.CurrentProgress);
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
            mission.Update(10f);
            goal.Advance();
            Assert.Equal(500, limit.CurrentProgress);
            Assert.Equal(1, goal.CurrentProgress);

            mission.Resume();
            mission.Update(0.25f);
            Assert.Equal(750, limit.CurrentProgress);

            mission.Stop();
            mission.Start();
            Assert.Equal(0, limit.CurrentProgress);
            Assert.Equal(0, goal.CurrentProgress);
        }

        [Fact]
        public void ALevelIsAvailableOnceTheLevelBelowIsCompletedAndUntilItIsCompletedItself()
        {
            var recorder = new MockChallengeCompletionRecorder();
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
            var any = new Mission();
            var ollie = new Mission { CompatibleModelNumbers = new[] { (int)RobotModelNumbers.Ollie } };
            Assert.True(any.IsCompatibleWithModelNumber(0));
            Assert.True(ollie.IsCompatibleWithModelNumber((int)RobotModelNumbers.Ollie));
            Assert.False(ollie.IsCompatibleWithModelNumber((int)RobotModelNumbers.R2));
        }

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
            Assert.Null(manager.CurrentChallenge);
            Assert.False(manager.HasAvailableChallenges);
        }
    }
}
