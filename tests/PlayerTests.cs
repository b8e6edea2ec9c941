using System.IO;
using System.Linq;
using RennoVex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void ATypedSessionConnectsTheMockRobotAndABadCommandDoesNotStopTheLoop()
        {
            RobotProvider.Instance.DisconnectRobots();
            EngineLoop.RunFor(0.1f);
            RobotProvider.Instance.StopDiscovery(DiscoveryProtocol.All);

            var output = new StringWriter();
            Start.Player.Run(new StringReader("jump\nset Nowhere UILabel text hi\nwait 0.5\nrobot\nquit\nrobot\n"), output);
            var lines = output.ToString().Split('\n').Select(l => l.TrimEnd()).ToList();

            Assert.Contains(lines, l => l.StartsWith("error: unknown command 'jump'"));
            Assert.Contains("error: no object Nowhere", lines);
            // The loop went on after both errors and stopped at quit: one robot report, of the connected robot.
            var robot = RobotProvider.Instance.ConnectedRobots.Single();
            Assert.Matches("^robot " + robot.Name + " (Connected|Online)", Assert.Single(lines, l => l.StartsWith("robot " + robot.Name + " ")));

            // The app object outlives scene loads: take it away so that later tests start without it.
            var app = GameObject.Find("App");
            if (app != null) Object.Destroy(app);
            EngineLoop.RunFrame(1f / 60f);
        }
    }
}
