/*
 * Tests of buying, unlocking, equipping, sending and cycling tricks, each run against a freshly
 * started game with exactly one connected mock robot. The constructor drops any robots, runs the
 * player start on empty input, and keeps the connected robot and its soul control. Dispose
 * destroys the app object and any trick-select screen, then runs one frame so the deferred Destroy
 * calls take effect before the next test. The helpers act through UI objects: OpenTrickSelectAt
 * opens the select screen and clicks one trick's button, and PressTrickButton presses a new
 * activate button and runs half a second of frames. The tests then check the soul's cores and flag
 * banks, or what the mock robot holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RennoVex;
using RennoVex.Internal.Control;
using RennoVex.Internal.Mock;
using RennoVex.Responses;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Each test starts the game as the player does: the app object, the mock robot found and connected.</summary>
    public class TrickTests : IDisposable
    {
        readonly Robot m_robot;
        /// <summary>
        /// Tests write cores here directly and read the unlock bits that purchases and gifts set.
        /// </summary>
        readonly ISoulControl m_soul;

        public TrickTests()
        {
            World.DropRobots();
            Start.Player.Run(new StringReader(""), new StringWriter());
            // Single throws unless the start left exactly one robot connected, so setup fails
            // loudly rather than picking an arbitrary robot.
            m_robot = RobotProvider.Instance.ConnectedRobots.Single();
            // The robot must implement ISoulControlManager, or this cast throws an
            // InvalidCastException.
            m_soul = ((ISoulControlManager)m_robot).SoulControl;
        }

        public void Dispose()
        {
            Object.Destroy(GameObject.Find("App"));
            var trickSelect = Object.FindObjectOfType<TrickSelectUI>();
            if (trickSelect != null)
            {
                trickSelect.Hide(); // it stops holding back the tutorials
                Object.Destroy(trickSelect.gameObject);
            }
            // Unity's Destroy is deferred until the end of the frame, so this frame is needed to
            // actually remove the objects.
            EngineLoop.RunFrame(1f / 60f);
        }

        static void Click(GameObject go) => UICamera.Click(go, 0, Vector2.zero);

        static void OpenTrickSelectAt(string trickId)
        {
            // Clicking a fresh object with the show-on-click component opens the select screen.
            // The following frame lets that screen create its buttons before they are searched
            // for.
            Click(new GameObject("Tricks", typeof(TrickSelectUIShowOnClick)));
            EngineLoop.RunFrame(1f / 60f);
            // Throws if no button, or more than one button, carries the trick id.
            var button = Object.FindObjectsOfType<TrickSelectButton>().Single(b => b.Trick.Type == trickId);
            Click(button.gameObject);
        }

        static void PressTrickButton()
        {
            var button = new GameObject("TrickButton", typeof(TrickActivateButton));
            EngineLoop.RunFrame(1f / 60f);
            UICamera.Press(button, 0, Vector2.zero, true);
            // Half a second of frames gives the trick time to reach the mock robot.
            EngineLoop.RunFor(0.5f);
        }

        [Fact]
        public void ALockedTrickBoughtWithCoresStaysUnlockedOnTheSoulAcrossAReconnect()
        {
            m_soul.Cores = 150;
            var spaz = TrickControl.Instance.GetTrickById("spaz"); // 100 cores, bit 1 of bank 1
            Assert.False(spaz.IsUnlocked);

            OpenTrickSelectAt("spaz");
            Assert.Equal("100", GameObject.Find("Cost").GetComponent<UILabel>().text);
            Click(GameObject.Find("Buy"));
            // 150 cores minus the cost of 100 leaves 50.
            Assert.Equal(50u, m_soul.Cores);
            Assert.True(spaz.IsUnlocked);
            // Bit 1 is 1UL << 1 = 2, so the mask isolates exactly that bit.
            Assert.Equal(2UL, m_soul.SuperSecretFlagsBank1 & 2UL);

            m_robot.Disconnect();
            EngineLoop.RunFor(0.5f);
            m_robot.Connect();
            EngineLoop.RunFor(1f);
            // The soul control is fetched again, so the check reads the soul as it stands after
            // the reconnect, not the cached field.
            Assert.Equal(2UL, ((ISoulControlManager)m_robot).SoulControl.SuperSecretFlagsBank1 & 2UL);
            Assert.True(TrickControl.Instance.GetTrickById("spaz").IsUnlocked);
        }

        [Fact]
        public void AnUnlockBitPastTheFirstBankLandsInItsOwnBank()
        {
            var app = SpheroApp.Instance;
            var trick = new Tricks.Trick(new Tricks.BitwiseTrickRecorder(m_soul), app.ConsumableControl, null, app.LevelControl) { RecorderBitLocation = 100 };
            ulong bank1 = m_soul.SuperSecretFlagsBank1;
            trick.Gift();
            // Bit location 100 is past the 64 bits of the first bank: 100 - 64 = 36, so it lands
            // on bit 36 of bank 2.
            Assert.Equal(1UL << 36, m_soul.SuperSecretFlagsBank2 & (1UL << 36));
            Assert.Equal(bank1, m_soul.SuperSecretFlagsBank1);
            Assert.True(trick.IsUnlocked);

            // A trick built with no level monitor, as its factory allows, is never available to begin.
            var unmonitored = new Tricks.Trick(new Tricks.BitwiseTrickRecorder(m_soul), app.ConsumableControl, null, null) { RecorderBitLocation = 100 };
            unmonitored.Begin();
            Assert.False(unmonitored.IsAvailableForLevel);
        }

        [Fact]
        public void TooFewCoresBuyNothingAndExactlyEnoughDo()
        {
            // One core short of the 100-core cost.
            m_soul.Cores = 99;
            var strobe = TrickControl.Instance.GetTrickById("strobe"); // 100 cores, bit 2
            OpenTrickSelectAt("strobe");
            Click(GameObject.Find("Buy"));
            Assert.Equal(99u, m_soul.Cores);
            Assert.False(strobe.IsUnlocked);
            // Bit 2 is 4UL; it stays clear after the failed purchase.
            Assert.Equal(0UL, m_soul.SuperSecretFlagsBank1 & 4UL);

            // Exactly the cost, so the purchase leaves 0.
            m_soul.Cores = 100;
            Click(GameObject.Find("Buy"));
            Assert.Equal(0u, m_soul.Cores);
            Assert.True(strobe.IsUnlocked);
        }

        [Fact]
        public void AMacroTrickSendsItsMacroToTheRobot()
        {
            PressTrickButton(); // the selected trick is the default one, a macro
            var macro = MockNativeRobot.WithIdentifier(m_robot.Identifier).SavedMacro;
            // The bytes after the first three must equal the macro asset.
            Assert.Equal(0xFF, macro[0]); // the temporary macro slot
            Assert.Equal(Resources.Load<TextAsset>("Tricks/Macro").bytes, macro.Skip(3));
        }

        [Fact]
        public void AnEquippedOrbBasicTrickSendsItsProgramToTheRobot()
        {
            m_soul.Cores = 100;
            OpenTrickSelectAt("ninja");
            Click(GameObject.Find("Buy"));
            Click(GameObject.Find("Equip"));
            Assert.Equal("ninja", SpheroApp.Instance.SettingsControl.SelectedTrickId);

            var replies = new List<Response>();
            // Subscribed before the press so that replies sent during the run are captured.
            m_robot.RobotReceivedResponse += (r, response) => replies.Add(response);
            PressTrickButton();
            Assert.Equal(Resources.Load<TextAsset>("Tricks/OrbBasic").bytes, MockNativeRobot.WithIdentifier(m_robot.Identifier).OrbBasicProgram);
            Assert.Contains(replies, reply => reply is AbortProgramResponse); // running first aborts the old program
        }

        [Fact]
        public void CyclingVisitsOnlyUnlockedTricksAndSelectsThem()
        {
            TrickControl.Instance.GetTrickById("jump").Gift();
            var cycler = TrickControl.Instance.TrickCycler;
            Assert.Equal("rainbow", cycler.GetCurrentTrick().Type);
            Assert.Equal("jump", cycler.GetNextTrick().Type); // by name, wrapping round
            Assert.Equal("jump", SpheroApp.Instance.SettingsControl.SelectedTrickId);
            // After jump, cycling returns to rainbow, so only these two unlocked tricks are
            // visited.
            Assert.Equal("rainbow", cycler.GetNextTrick().Type);
        }
    }
}
