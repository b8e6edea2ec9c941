using System.Collections.Generic;
using System.Linq;
using RennoVex;
using RennoVex.Internal.Mock;
using RennoVex.Responses;
using RennoVex.Sensor;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MockRobotTests
    {
        [Fact]
        public void StreamingFollowsARollOverGameTime()
        {
            var robot = World.ConnectMockRobot();
            var locations = new List<LocatorReading>();
            var velocities = new List<LocatorReading>();
            robot.SensorControl.LocationUpdated += (r, reading) => locations.Add(reading);
            robot.SensorControl.VelocityUpdated += (r, reading) => velocities.Add(reading);
            robot.SensorControl.StartDataStreaming(10);

            // Speed 0.4 is 80 cm/s on the mock; heading 90 drives along +X.
            robot.Roll(90, 0.4f);
            EngineLoop.RunFor(3f);
            Assert.InRange(velocities.Last().X, 790f, 810f); // mm/s
            robot.Stop();
            EngineLoop.RunFor(1f);

            Assert.InRange(locations.Count, 38, 41);
            Assert.InRange(locations.Last().X, 230f, 245f); // 80 cm/s for 3 s, give or take the ramps
            Assert.InRange(locations.Last().Y, -1f, 1f);
            Assert.Equal(0f, velocities.Last().X);

            robot.SensorControl.StopDataStreaming();
            EngineLoop.RunFor(0.1f);
            int count = locations.Count;
            EngineLoop.RunFor(1f);
            Assert.Equal(count, locations.Count);
        }

        [Fact]
        public void AnAbruptStopOrABumpIsACollision()
        {
            var robot = World.ConnectMockRobot();
            int collisions = 0;
            robot.CollisionControl.CollisionDetected += (r, data) => collisions++;

            robot.CollisionControl.StartDetectionForWallCollisions();
            robot.Roll(0, 0.3f);
            EngineLoop.RunFor(1f);
            robot.Stop();
            EngineLoop.RunFor(0.5f);
            Assert.Equal(0, collisions); // a gentle stop brakes

            robot.Roll(0, 0.9f);
            EngineLoop.RunFor(1f);
            robot.Stop();
            EngineLoop.RunFor(0.1f);
            Assert.Equal(1, collisions);

            MockNativeRobot.WithIdentifier(robot.Identifier).Bump();
            EngineLoop.RunFor(0.1f);
            Assert.Equal(2, collisions);
        }

        [Fact]
        public void AShakeReadsOnTheNextAccelerometerSample()
        {
            var robot = World.ConnectMockRobot();
            var readings = new List<AccelerometerReading>();
            robot.SensorControl.AccelerometerUpdated += (r, reading) => readings.Add(reading);
            robot.SensorControl.StartDataStreaming(20);
            EngineLoop.RunFor(0.5f);
            Assert.All(readings, a => Assert.Equal((0f, 0f, 4096f), (a.X, a.Y, a.Z))); // at rest: 1 g down

            readings.Clear();
            MockNativeRobot.WithIdentifier(robot.Identifier).Shake(3f);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(new[] { 3f * 4096f }, readings.Select(a => a.X).Where(x => x != 0f));
        }

        [Fact]
        public void TheMockAcceptsSetCommandsAndReportsItsOptionFlags()
        {
            var robot = World.ConnectMockRobot();
            var replies = new List<Response>();
            robot.RobotReceivedResponse += (r, response) => replies.Add(response);

            robot.SetStabilization(false);
            robot.ConfigurationControl.MotionTimeOutEnabled = true;
            EngineLoop.RunFrame(1f / 60f);

            Assert.All(replies, reply => Assert.Equal(ResponseCode.Ok, reply.ResponseCode));
            Assert.Equal(2, replies.Count);
            Assert.True(robot.ConfigurationControl.SoulEnabled);
        }
    }
}
