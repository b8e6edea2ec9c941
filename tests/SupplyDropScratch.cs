using System.IO;
using RennoVex;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Tests
{
    public class SupplyDropScratch
    {
        readonly ITestOutputHelper o; public SupplyDropScratch(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Scratch()
        {
            EngineLoop.Reset(clearPlayerPrefs: true);
            _ = RennoVex.Internal.SytavanBridgeBehaviour.Instance;
            RobotProvider.Instance.DisconnectRobots(); EngineLoop.RunFor(0.1f); RobotProvider.Instance.StopDiscovery(DiscoveryProtocol.All);
            Start.Player.Run(new StringReader(""), new StringWriter());
            World.RunUntil(() => SpheroApp.Instance.Sphero != null && SpheroApp.Instance.Sphero.IsOnline);
            var drop = SupplyDrop.Instance;
            drop.StartGameWithKnownConfiguration(SupplyDrop.KnownConfigurations.Tutorial);
            EngineLoop.RunFor(0.5f);
            var r = drop.TreasureDistanceReporter;
            o.WriteLine("centre " + r.TreasureField.FieldCenter + " pos " + r.RobotPosition + " d " + r.ComputeTreasureDistanceNormalized() + " speedscale " + SpheroApp.Instance.DriveControl.SpeedScale);
            SpheroApp.Instance.DriveControl.Drive(90, 1f);
            EngineLoop.RunFor(0.5f);
            SpheroApp.Instance.DriveControl.Stop();
            EngineLoop.RunFor(2f);
            o.WriteLine("pos " + r.RobotPosition + " d " + r.ComputeTreasureDistanceNormalized());
        }
    }
}
