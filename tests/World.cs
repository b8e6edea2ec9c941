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
            var provider = RobotProvider.Instance;
            provider.DisconnectRobots();
            EngineLoop.RunFor(0.1f);
            provider.StopDiscovery(DiscoveryProtocol.All);
            Assert.True(provider.StartDiscovery(DiscoveryProtocol.All));
            EngineLoop.RunFor(0.5f);
            return provider.ConnectedRobots.Single(r => r.IsOnline);
        }
    }
}
