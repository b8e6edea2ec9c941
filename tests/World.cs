using System.Linq;
using RennoVex;
using UnityEngine;
using Xunit;

// The engine stand-in and the SDK keep static state (singletons, the frame clock), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the engine's frames and brings up the SDK's mock robot, as the game's connection scene does.</summary>
    static class World
    {
        public static Robot ConnectMockRobot()
        {
            // After EngineLoop.Reset the bridge pump is gone; asking for it again brings it back in control.
            _ = RennoVex.Internal.SytavanBridgeBehaviour.Instance;
            var provider = RobotProvider.Instance;
            provider.DisconnectRobots();
            EngineLoop.RunFor(0.1f);
            provider.StopDiscovery(DiscoveryProtocol.All);
            Assert.True(provider.StartDiscovery(DiscoveryProtocol.All));
            RunUntil(() => provider.ConnectedRobots.Any(r => r.IsOnline));
            EngineLoop.RunFor(0.1f); // replies to what the robot sends on coming online
            return provider.ConnectedRobots.Single(r => r.IsOnline);
        }

        /// <summary>Runs frames until the condition holds; a web request (the soul's cloud copy) finishes in real time.</summary>
        public static void RunUntil(System.Func<bool> condition, float seconds = 10f)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while(!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.RunFrame(1f / 60f);
                System.Threading.Thread.Sleep(1);
            }
        }
    }
}
