/*
 * Tests the SpheroApp facade against the mock robot. Most tests build the app, run the engine
 * until the robot is handed over, act through DriveControl or ConnectionControl, and read the
 * result from the MockNativeRobot found by the robot's identifier. One frame after connecting
 * loads the drive scene, and tests that add scene behaviours or need the disconnect scene wait for
 * it first. The soul tests check the reset in memory and in persisted storage, and check that the
 * reset button waits for a confirming alert.
 */
using System.Collections.Generic;
using System.Linq;
using RennoVex;
using RennoVex.Internal.Mock;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.SytavanSoul.Software;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class RobotFacadeTests
    {
        /// <summary>The app object and the connection scene's search, run until the robot is handed to the game.</summary>
        static SpheroApp StartAndConnect(List<ConnectedEventArgs> connected = null)
        {
            var app = World.BuildApp();
            // The handler is attached before the engine runs, so the connected event cannot be
            // raised before anything listens.
            if (connected != null) app.ConnectionControl.ConnectedEvent += (sender, args) => connected.Add(args);
            World.RunUntil(() => app.Sphero != null);
            return app;
        }

        [Fact]
        public void TheSearchFindsTheMockRobotAndConnectionControlHandsItToTheApp()
        {
            var connected = new List<ConnectedEventArgs>();
            var app = StartAndConnect(connected);

            var robot = Assert.IsType<MockRobot>(RobotProvider.Instance.ConnectedRobots.Single());
            var args = Assert.Single(connected);
            Assert.Same(robot, args.Sphero);
            Assert.Equal(robot.Name, args.Name);
            Assert.Same(robot, SpheroApp.Instance.Sphero);
            Assert.True(app.ConnectionControl.IsConnected);
            // Push registration uses the robot's serial number as its address.
            Assert.Equal(robot.SerialNumber, app.PushControl.RegisteredAddress);
            Assert.Contains(FlurryAnalytics.Sent, sent => sent.Contains("Connected"));
            EngineLoop.RunFrame(1f / 60f);
            Assert.Equal("DriveScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void DrivingEarnsCoresThroughTheCoreReactor()
        {
            var app = StartAndConnect();
            EngineLoop.RunFrame(1f / 60f);   // the drive scene loads
            // The reactor is added after the drive scene has loaded and gets one frame to start
            // before the core count is read.
            new GameObject("Reactor").AddComponent<StartCoreReactorBehaviour>();
            EngineLoop.RunFrame(1f / 60f);
            uint cores = app.Sphero.SoulControl.Cores;

            app.DriveControl.Drive(new Vector2(0f, 1f));
            EngineLoop.RunFor(2f);
            app.DriveControl.Drive(Vector2.zero);

            // The mock streams its position as it rolls; every 10 units driven credit the level's reward.
            Assert.True(app.Sphero.SoulControl.Cores >= cores + 10);
        }

        [Fact]
        public void DrivingSendsTheComputedRollToTheRobot()
        {
            var app = StartAndConnect();
            var device = MockNativeRobot.WithIdentifier(app.Sphero.Identifier);
            // SpeedScale is applied after the input's magnitude is squared.
            app.DriveControl.SpeedScale = 0.5f;

            app.DriveControl.Drive(new Vector2(-0.8f, 0f));   // to the left, at 0.8
            EngineLoop.RunFrame(1f / 60f);

            // An input of (-0.8, 0) points left, which is heading 270. Speed is 0.64 × 0.5 × 255 =
            // 81.6, and the byte cast truncates it to 81.
            Assert.Equal(270, device.Heading);
            Assert.Equal((byte)(0.8f * 0.8f * 0.5f * 255), device.Speed);   // squared, then scaled
            Assert.True(app.DriveControl.IsDriving);

            app.DriveControl.Drive(Vector2.zero);
            EngineLoop.RunFrame(1f / 60f);
            Assert.Equal(0, device.Speed);
            Assert.False(app.DriveControl.IsDriving);
        }

        [Fact]
        public void APausedDriveControlStopsTheRobotInsteadOfRolling()
        {
            var app = StartAndConnect();
            var device = MockNativeRobot.WithIdentifier(app.Sphero.Identifier);
            app.DriveControl.Drive(new Vector2(0f, 1f));
            EngineLoop.RunFrame(1f / 60f);

            // Once driving is paused, a later Drive sends speed 0 instead of the requested roll.
            app.DriveControl.PauseDriving(true);
            app.DriveControl.Drive(new Vector2(0f, 1f));
            EngineLoop.RunFrame(1f / 60f);

            Assert.Equal(0, device.Speed);
        }

        [Fact]
        public void AColourSetOnDriveControlLightsTheRobot()
        {
            var app = StartAndConnect();
            var device = MockNativeRobot.WithIdentifier(app.Sphero.Identifier);

            // Hue is given in radians, so 2π/3 is 120 degrees; at full saturation and 0.5
            // lightness, this comes out as pure green.
            app.DriveControl.Color = new HSLColor(2f * Mathf.PI / 3f, 1f, 0.5f);   // green
            EngineLoop.RunFrame(1f / 60f);
            Assert.Equal(new byte[] { 0, 255, 0 }, device.LedColor);

            app.DriveControl.Color = new HSLColor(new Color(1f, 0.5f, 0f));        // orange, through HSL and back
            EngineLoop.RunFrame(1f / 60f);
            // Orange goes to HSL and back; its green of 0.5 × 255 = 127.5 arrives as 127.
            Assert.Equal(new byte[] { 255, 127, 0 }, device.LedColor);
        }

        [Fact]
        public void ConnectionControlDisconnectEndsTheConnection()
        {
            var app = StartAndConnect();
            var robot = app.Sphero;
            int disconnected = 0;
            app.ConnectionControl.DisconnectedEvent += (sender, args) => disconnected++;

            app.ConnectionControl.Disconnect();
            // One frame lets the disconnection be reported, and the handler must run exactly once.
            EngineLoop.RunFrame(1f / 60f);

            Assert.Equal(RobotState.Disconnected, robot.State);
            Assert.Empty(RobotProvider.Instance.ConnectedRobots);
            Assert.False(app.ConnectionControl.IsConnected);
            Assert.Equal(1, disconnected);
        }

        [Fact]
        public void ASleptBallDropsItsLinkAndTheDisconnectSceneLoads()
        {
            var app = StartAndConnect();
            EngineLoop.RunFrame(1f / 60f);   // the drive scene loads
            var robot = app.Sphero;
            // The field tuple sets the scene that LoadSceneOnDisconnect loads when the robot
            // drops.
            World.Make<LoadSceneOnDisconnect>("Disconnect", ("m_disconnectScene", "ConnectionScene"));

            app.ConnectionControl.Sleep();
            EngineLoop.RunFor(0.1f);

            Assert.Equal(RobotState.Disconnected, robot.State);
            Assert.Equal("ConnectionScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ALostRadioLinkRaisesTheRadioEventAndLoadsTheDisconnectScene()
        {
            var app = StartAndConnect();
            EngineLoop.RunFrame(1f / 60f);   // the drive scene loads
            int lost = 0;
            app.ConnectionControl.RadioDisconnectedEvent += (sender, args) => lost++;

            // Only the mock's radio link is dropped; the app must raise its radio event once and
            // still load the disconnect scene.
            MockNativeRobot.WithIdentifier(app.Sphero.Identifier).LoseLink();
            EngineLoop.RunFor(0.1f);

            Assert.Equal(1, lost);
            Assert.False(app.ConnectionControl.IsConnected);
            Assert.Equal("ConnectionScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ResettingTheSoulReportsTheResetAndStartsOver()
        {
            // The mock is connected without building the app, so only the soul is exercised.
            var robot = (Sytavan)World.ConnectMockRobot();
            var soul = robot.SoulControl;
            soul.Cores = 500;
            soul.SupplyDropTokens = 2;
            var resets = new List<Robot>();
            soul.PersistentSoulReset += r => resets.Add(r);

            soul.ResetSoul();

            Assert.Equal(new Robot[] { robot }, resets);
            Assert.Equal(Soul.DefaultS2Soul().Cores, soul.Cores);
            Assert.Equal(0, soul.SupplyDropTokens);
            // Reading the persisted soul back by the robot's identifier shows the reset was also
            // written to storage.
            Assert.Equal(Soul.DefaultS2Soul().Cores, new Soul(SwReadWriteHandler.ReadPersistentSoul(robot.Identifier)).Cores);
        }

        [Fact]
        public void TheResetSoulButtonAsksFirstAndOnlyItsYesResetsTheSoul()
        {
            var app = StartAndConnect();
            EngineLoop.RunFrame(1f / 60f);   // the drive scene loads
            var soul = app.Sphero.SoulControl;
            soul.Cores = 500;
            var button = new GameObject("ResetSoul").AddComponent<ResetSoulButton>();
            EngineLoop.RunFrame(1f / 60f);
            // The localized YES label is the text the alert handler compares against.
            string yes = Localizer.DefaultLocalizer.Localize("YES");

            UICamera.Click(button.gameObject, 0, Vector2.zero);
            Assert.NotNull(EtceteraAndroid.currentAlert);
            Assert.Equal(500u, soul.Cores);
            // After the first alert is cancelled, a YES arriving later must not reset the soul.
            EtceteraAndroidManager.alertCancelled();
            EtceteraAndroidManager.alertButtonClicked(yes);   // a later alert's YES
            Assert.Equal(500u, soul.Cores);

            UICamera.Click(button.gameObject, 0, Vector2.zero);
            // A fresh click opens a new alert, and its YES resets the cores to the default soul's
            // value.
            EtceteraAndroidManager.alertButtonClicked(yes);
            Assert.Equal(Soul.DefaultS2Soul().Cores, soul.Cores);
        }
    }
}
