using System.Collections.Generic;
using Achievements;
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

            // Two rolls leave the count one short of the threshold of 3; the next single roll
            // reaches it.
            control.LogEvent("roll", 2);
            Assert.Empty(earned);
            control.LogEvent("roll");
            Assert.Equal("Roller", Assert.Single(earned).Name);
            // Past the threshold a further roll earns nothing again.
            control.LogEvent("roll");
            Assert.Single(earned);
            // Every LogEvent call is sent on to the remote source, including the one after the
            // achievement was earned.
            Assert.Equal(3, remote.ReceivedLogs.Count);
        }
    }
}
