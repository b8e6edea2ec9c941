/*
 * Two xUnit tests, one for each of two parts. The first steps the engine loop and a StateMachine
 * together for 40 frames and checks that a switch scheduled from a state's Enter has happened once
 * its half-second delay is past. The second gives AchievementControl one achievement, held in
 * memory, with an event type and a threshold. It then logs events against it and checks that the
 * earned event fires exactly once when the running count reaches the threshold, and that every
 * logged event is passed on to the remote source.
 */
using System.Collections.Generic;
using Achievements;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        // The game has no local cache of its own for achievements; the test keeps the strings in memory.
        class Cache : ILocalJsonSource
        {
            public string AchievementsJson { get; set; }
            public string ProgressJson { get; set; }
            public string QueuedEventsJson { get; set; }
        }

        // A state that, on entering, schedules the next one half a second later.
        class Timed : State<object>
        {
            public StateMachine<object> Machine;
            public State<object> Next = new State<object>();
            /// <summary>
            /// Enter ignores its target, so the null target passed to the machine below is never
            /// used.
            /// </summary>
            public override void Enter(object target) => Machine.DelayedStateSwitch(Next, 0.5f);
        }

        [Fact]
        public void ASwitchThatAStatesEnterSchedulesHappensAfterItsDelay()
        {
            var timed = new Timed();
            timed.Machine = new StateMachine<object>(null, new State<object>());
            timed.Machine.State = timed;
            // Forty frames of 1/60 s come to about 0.67 s, past the 0.5 s delay, so the scheduled
            // switch has had time to fire.
            for (int frame = 0; frame < 40; frame++)
            {
                EngineLoop.RunFrame(1f / 60f);
                timed.Machine.Update();
            }
            Assert.Same(timed.Next, timed.Machine.State);
        }

        [Fact]
        public void LoggedEventsEarnAnAchievementOnceItsThresholdIsReached()
        {
            var remote = new InMemoryAsyncJsonSource
            {
                AchievementsJson = "{\"achievements\":[{\"id\":\"1\",\"name\":\"Roller\",\"points\":10,\"description\":\"d\",\"message\":\"m\",\"eventType\":\"roll\",\"threshold\":3}]}"
            };
            var control = new AchievementControl(new AsyncJsonProvider(remote), new LocalJsonProvider(new Cache()));
            var earned = new List<Achievement>();
            control.AchievementHasBeenEarned += (sender, e) => earned.Add(e.Achievement);
            control.FetchRemoteAchievements();

            // The count of 2 is one short of the threshold of 3 set in the JSON, so nothing is
            // earned yet. The next single event brings the total to 3 and earns it, and a fourth
            // does not earn it again.
            control.LogEvent("roll", 2);
            Assert.Empty(earned);
            control.LogEvent("roll");
            Assert.Equal("Roller", Assert.Single(earned).Name);
            control.LogEvent("roll");
            Assert.Single(earned);
            // There were three LogEvent calls, and each one reached the remote source; the call
            // with count 2 is still one entry.
            Assert.Equal(3, remote.ReceivedLogs.Count);
        }
    }
}
