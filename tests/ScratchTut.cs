using UnityEngine;
using Xunit;
namespace Tests
{
    public class ScratchTut
    {
        [Fact]
        public void Scratch()
        {
            EngineLoop.Reset(clearPlayerPrefs: true);
            _ = RennoVex.Internal.SytavanBridgeBehaviour.Instance;
            RennoVex.RobotProvider.Instance.DisconnectRobots();
            EngineLoop.RunFor(0.1f);
            RennoVex.RobotProvider.Instance.StopDiscovery(RennoVex.DiscoveryProtocol.All);
            var o = new System.IO.StringWriter();
            var s = System.IO.File.ReadAllText("/tmp/tut/s3.txt").Replace("quit\n", "");
            Start.Player.Run(new System.IO.StringReader(s), o);
            o.WriteLine("DBG joystick enabled " + GameObject.Find("Joystick")?.GetComponent<JoystickTouch>()?.enabled);
            System.IO.File.WriteAllText("/tmp/tut/scratch.txt", o.ToString());
        }
    }
}
