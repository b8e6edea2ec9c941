using System.Collections.Generic;
using System.Linq;
using RennoVex;
using RennoVex.Internal;
using RennoVex.Internal.Mock;
using RennoVex.Internal.SytavanSoul.Software;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Responses;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RobotSdkTests
    {
        [Fact]
        public void DiscoveryFindsTheMockRobotWhichConnectsAndInitializes()
        {
            var states = new List<(Robot, RobotState)>();
            RobotChangedStateDelegate record = (robot, previous, state) => states.Add((robot, state));
            RobotProvider.Instance.RobotChangedState += record;
            var connected = World.ConnectMockRobot();
            RobotProvider.Instance.RobotChangedState -= record;

            Assert.IsType<MockRobot>(connected);
            Assert.StartsWith("MK-", connected.Name);
            // The mock's versioning reply was decoded and the init steps all finished.
            Assert.Equal("255", connected.ConfigurationControl.Version.MainSytavanApp.Major);
            Assert.Equal(new[] { RobotState.Connecting, RobotState.Connected, RobotState.Online },
                states.Where(s => s.Item1 == connected).Select(s => s.Item2).Distinct());
        }

        [Fact]
        public void ACommandIsAnsweredThroughTheBridgeWithItsRegisteredReplyType()
        {
            var robot = World.ConnectMockRobot();
            var replies = new List<Response>();
            robot.RobotReceivedResponse += (r, response) => replies.Add(response);

            robot.Sleep();
            EngineLoop.RunFrame(1f / 60f);

            var reply = Assert.IsType<SleepResponse>(Assert.Single(replies));
            Assert.Equal(ResponseCode.Ok, reply.ResponseCode);
        }

        [Fact]
        public void ARollAndAnLedColourReachTheMock()
        {
            var robot = World.ConnectMockRobot();
            var replies = new List<Response>();
            robot.RobotReceivedResponse += (r, response) => replies.Add(response);

            robot.Roll(90, 0.5f);
            robot.RGBLEDColor = new Color(1f, 0f, 0.5f);
            EngineLoop.RunFrame(1f / 60f);

            var ball = MockNativeRobot.WithIdentifier(robot.Identifier);
            Assert.Equal(90, ball.Heading);
            Assert.True(ball.Speed > 0);
            Assert.Equal(new byte[] { 255, 0, 127 }, ball.LedColor.Take(3));
            // Both commands ask for no answer, so the mock sends none.
            Assert.Empty(replies);
        }

        [Fact]
        public void DisconnectTakesTheRobotToDisconnectedAndDiscoveryFindsOneAgain()
        {
            var robot = World.ConnectMockRobot();
            robot.Disconnect();
            EngineLoop.RunFrame(1f / 60f);
            Assert.Equal(RobotState.Disconnected, robot.State);
            Assert.Empty(RobotProvider.Instance.ConnectedRobots);

            Assert.NotSame(robot, World.ConnectMockRobot());
        }

        [Fact]
        public void TheSoftwareSoulTurnsExperienceIntoALevelAndSpendsCores()
        {
            var soul = ((Sytavan)World.ConnectMockRobot()).SoulManager;
            var levels = new List<ushort>();
            Assert.IsType<SWLevelingHandler>(soul.LevelHandler);
            soul.LevelHandler.LevelUpdated += (level, points) => levels.Add(level);

            soul.LevelHandler.AddExperience(1000);
            Assert.True(soul.LevelHandler.CurrentLevel > 1);
            Assert.Equal(soul.LevelHandler.CurrentLevel, Assert.Single(levels));

            soul.ConsumableHandler.AddCores(10);
            long cores = soul.ConsumableHandler.NumberOfCores;
            Assert.False(soul.ConsumableHandler.CanSpendCores(cores + 1));
            soul.ConsumableHandler.SpendCores(4);
            Assert.Equal(cores - 4, soul.ConsumableHandler.NumberOfCores);
        }

        [Fact]
        public void APacketWithABadChecksumDecodesAsBadMessage()
        {
            var robot = World.ConnectMockRobot();
            var session = new RobotCommandProcessorSession(robot);
            var handled = new List<Response>();
            session.RegisterResponseType(new DeviceCommandId(0x00, 0x22), typeof(SleepResponse));

            byte seq = session.GetPacketForMessage(new DeviceMessage(0x00, 0x22), (r, response) => handled.Add(response))[4];
            Assert.Equal(ResponseCode.BadMessage, session.ProcessRawBytes(new byte[] { 0xFF, 0xFF, 0x00, seq, 0x01, 0x00 }).ResponseCode);
            Assert.Empty(handled);

            seq = session.GetPacketForMessage(new DeviceMessage(0x00, 0x22), (r, response) => handled.Add(response))[4];
            session.ProcessRawBytes(new byte[] { 0xFF, 0xFF, 0x00, seq, 0x01, (byte)~(seq + 0x01) });
            Assert.Equal(ResponseCode.Ok, Assert.IsType<SleepResponse>(Assert.Single(handled)).ResponseCode);
        }

        [Fact]
        public void ASoulSurvivesItsByteFormAndRejectsBadData()
        {
            var soul = Soul.DefaultSoul();
            soul.Cores = 42;
            soul.RobotXP = 1234;
            var copy = new Soul(soul.ToByteArray());
            Assert.Equal(42u, copy.Cores);
            Assert.Equal(1234u, copy.RobotXP);
            Assert.Equal(soul.ToByteArray(), copy.ToByteArray());
            Assert.Throws<System.FormatException>(() => new Soul(new byte[10]));
        }
    }
}
