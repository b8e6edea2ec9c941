/*
 * Runs the game's server-backed features end to end against a local StandInServer on a free
 * loopback port: stats labels, promo codes, the cloud copy of the soul, trick prices and bundles,
 * the diagnostics report and a web-page button. Each test writes what the server should serve into
 * m_content. StartGame then points UNITY_WWW_HOST at the server, starts the player and returns the
 * connected robot. World.RunUntil runs engine frames until the asynchronous result shows. Each
 * test gets its own UNITY_DATA_PATH folder, so PlayerPrefs and the local soul don't carry over,
 * and Dispose undoes the setup.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using RennoVex;
using RennoVex.Internal.SytavanSoul;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The jobs that talk to the game's servers, against the stand-in server (stubs/server) on a free 127.0.0.1 port,
    /// which UNITY_WWW_HOST points the game's addresses at. Each test starts the game as the player does.
    /// </summary>
    public class ServerTests : IDisposable
    {
        // The server's content folder, and a data folder of the test's own (PlayerPrefs, the local soul).
        readonly string m_content = Directory.CreateTempSubdirectory("content").FullName;
        readonly string m_data = Directory.CreateTempSubdirectory("data").FullName;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the variable's value
        /// from before the test replaces it, and Dispose puts it back.
        /// </summary>
        readonly string m_dataBefore = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
        StandInServer m_server;

        public ServerTests() => Environment.SetEnvironmentVariable("UNITY_DATA_PATH", m_data);

        public void Dispose()
        {
            // The servers go first, then the game objects, with one frame run so Unity's deferred
            // Destroy takes effect; the folders are deleted last, after the server reading
            // m_content is disposed.
            World.NoServers();
            m_server?.Dispose();
            // Either object may be absent; a component is destroyed through its GameObject.
            foreach (var o in new Object[] { GameObject.Find("App"), Object.FindObjectOfType<SpheroStatsManager>() })
                if (o != null) Object.Destroy(o is Component c ? c.gameObject : o);
            EngineLoop.RunFrame(1f / 60f);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", m_dataBefore);
            Directory.Delete(m_content, true);
            Directory.Delete(m_data, true);
        }

        static int FreePort()
        {
            // Port 0 lets the system pick an unused port; the listener is stopped at once so the
            // server can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The server (or, unstarted, nothing) on a free port; then the game starts and its robot connects.</summary>
        Sytavan StartGame(bool serverRunning = true)
        {
            int port = FreePort();
            // With serverRunning false nothing listens on the port, so the game's requests get no
            // answer; the offline test relies on this.
            if (serverRunning) m_server = new StandInServer(port, m_content);
            // Set before the player starts, so the game's addresses use this host from its first
            // request.
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "http://127.0.0.1:" + port);
            World.DropRobots();
            // The player runs on empty input; the robot returned is the one the app instance
            // holds.
            Start.Player.Run(new StringReader(""), new StringWriter());
            return SpheroApp.Instance.Sphero;
        }

        static GameObject Panel(string name)
        {
            // Created inactive so components can be added and fields set before their Awake and
            // OnEnable run; SetActive(true) then starts them with everything in place.
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        [Fact]
        public void TheStatsPageFillsItsLabelsFromTheStatsService()
        {
            File.WriteAllText(Path.Combine(m_content, "stats.csv"), "totalDistance,4599");
            StartGame();
            var go = Panel("Birthday");
            go.AddComponent<UILabel>().text = "Born {0}";
            go.AddComponent<StringReplaceLabel>();
            go.AddComponent<SVBirthdayLabel>();
            go.SetActive(true);
            var distance = Panel("Distance");
            distance.AddComponent<UILabel>().text = "{0} m";
            distance.AddComponent<StringReplaceLabel>();
            distance.AddComponent<SVDriveDistanceLabel>();
            distance.SetActive(true);

            World.RunUntil(() => SpheroStatsManager.Instance.RetrievedDataFromWeb);

            // The service first heard of this robot now, so it was born today; it counts distance in centimetres.
            Assert.Equal("Born " + DateTime.Today.ToString("d"), go.GetComponent<UILabel>().text);
            // 4599 centimetres is 45.99 metres, shown as 45: the label drops the fraction.
            Assert.Equal("45 m", distance.GetComponent<UILabel>().text);
        }

        [Fact]
        public void APromoCodeGiftsItsTrickAndOpensTheGiftAndAnUnknownOneIsRefused()
        {
            Directory.CreateDirectory(Path.Combine(m_content, "codes"));
            // The file name is the code and its text is the trick it gifts; a code with no file,
            // such as NOPE, is refused.
            File.WriteAllText(Path.Combine(m_content, "codes", "HELLO"), "spaz");
            StartGame();
            GameObject enter = Panel("Enter"), gift = Panel("Gift"), opened = Panel("Opened"), refused = Panel("Refused");
            var go = new GameObject("Codes");
            go.SetActive(false);
            var manager = go.AddComponent<CodeRedemptionManager>();
            var screen = go.AddComponent<CodeRedemptionStateMachineBehaviour>();
            // The private state configurations are filled by name before activation; each lists
            // the panels its state shows.
            World.SetField(screen, "m_redemptionManager", manager);
            World.SetField(screen, "m_enterCodeConfiguration", new CodeRedemptionState.Configuration { ActiveObjects = { enter } });
            World.SetField(screen, "m_giftClosedConfiguration", new CodeRedemptionStateRedeemGiftClosed.Configuration { ActiveObjects = { gift } });
            World.SetField(screen, "m_giftOpenedConfiguration", new CodeRedemptionState.Configuration { ActiveObjects = { gift, opened } });
            World.SetField(screen, "m_errorConfiguration", new CodeRedemptionStateRedeemError.Configuration { ActiveObjects = { refused } });
            go.SetActive(true);
            // One frame lets the state machine enter its first state, which shows the enter panel.
            EngineLoop.RunFrame(1f / 60f);
            Assert.True(enter.activeSelf);
            CodeRedemptionManager.Reward reward = null;
            manager.OnRequestSucceeded += r => reward = r;

            manager.RedeemCode("HELLO");
            World.RunUntil(() => opened.activeSelf);
            Assert.Equal("spaz", reward.Name);
            Assert.True(SpheroApp.Instance.TrickManager.GetTrickById("spaz").IsUnlocked);
            Assert.True(gift.activeSelf);
            Assert.False(enter.activeSelf);

            // Back to the enter state before the second code, so the refused panel is reached from
            // there and the opened panel is hidden again.
            screen.GoToEnterCode();
            manager.RedeemCode("NOPE");
            World.RunUntil(() => refused.activeSelf);
            Assert.False(opened.activeSelf);
        }

        [Fact]
        public void TheSoulIsWrittenToTheCloudCopyAndReadBackOnTheNextConnection()
        {
            var robot = StartGame();
            // The soul reaches the server as base64 of its byte form, keyed by the robot's
            // identifier.
            World.RunUntil(() => m_server.Souls.ContainsKey(robot.Identifier));   // written once it is read on connecting
            robot.SoulControl.Cores = 150;

            EngineLoop.SetApplicationPaused(true);   // the app goes to the background: the soul is written again
            World.RunUntil(() => new Soul(Convert.FromBase64String(m_server.Souls[robot.Identifier])).Cores == 150);
            EngineLoop.SetApplicationPaused(false);
            Assert.Equal(150u, new Soul(Convert.FromBase64String(m_server.Souls[robot.Identifier])).Cores);

            Soul fetched = null;
            ((SoulManager)robot.SoulManager).SoulFetchedFromWeb += (r, soul) => fetched = soul;
            // Disconnecting, half a second of frames and reconnecting makes the game read the soul
            // again; the handler catches the copy it fetched.
            if (robot.IsConnected) robot.Disconnect();
            EngineLoop.RunFor(0.5f);
            robot.Connect();
            World.RunUntil(() => fetched != null);

            Assert.Equal(150u, fetched.Cores);
        }

        [Fact]
        public void TrickPricesLoadFromTheContentServer()
        {
            // Records are split by '$', the last field of each being the price (250 for spaz); the
            // middle fields carry the flags checked below for strobe.
            File.WriteAllText(Path.Combine(m_content, "modifiers.csv"), "spaz,1,0,250$strobe,0,1,75");
            StartGame();
            World.RunUntil(() => SpheroApp.Instance.TrickManager.GetTrickById("spaz").Cost == 250);

            Assert.Equal(250u, SpheroApp.Instance.TrickManager.GetTrickById("spaz").Cost);
            Assert.True(SpheroApp.Instance.TrickManager.GetTrickById("strobe").IsHiddenInSupplyDrop);
            Assert.False(SpheroApp.Instance.TrickIndexManager.GetEntryById("strobe").ShowInCoreExchange);
            // The whole string is kept as LastModifiersString, the key the offline test fills in
            // beforehand.
            Assert.Equal("spaz,1,0,250$strobe,0,1,75", SpheroApp.Instance.SettingsControl.LastModifiersString);
        }

        [Fact]
        public void ARemoteTrickBundleAddsItsTricks()
        {
            Directory.CreateDirectory(Path.Combine(m_content, "bundles"));
            // A bundle is a JSON object of its assets; the index is a GameObject with a TrickIndex (as Resources/TrickIndex).
            File.WriteAllText(Path.Combine(m_content, "bundles", "tricks"), @"{""UpdateTrickIndex"": {""name"": ""UpdateTrickIndex"",
                ""TrickIndex"": {""m_trickEntries"": [{""m_type"": ""wobble"", ""m_nameKey"": ""wobble"", ""m_cost"": 40,
                ""m_recorderBitLocation"": 40, ""m_iconData"": {}, ""m_collisionAudioData"": {}, ""m_tutorialData"": {""m_id"": ""wobble""},
                ""m_program"": ""Tricks/Macro""}]}}, ""UpdateTrickStrings"": {""name"": ""UpdateTrickStrings""}}");
            StartGame();
            // The entry's m_cost of 40 is the Cost TrickControl reports once the bundle is loaded.
            World.RunUntil(() => TrickControl.Instance.GetTrickById("wobble") != null);

            Assert.Equal(40u, TrickControl.Instance.GetTrickById("wobble").Cost);
            Assert.NotNull(SpheroApp.Instance.TrickIndexManager.GetEntryById("wobble"));
        }

        [Fact]
        public void WithTheServerUnreachableTrickPricesComeFromTheLastCopyKept()
        {
            // Written before the game starts: the copy from an earlier run that the game falls
            // back on when the server can't be reached.
            PlayerPrefs.SetString("LastModifiersString", "spaz,1,0,321");
            StartGame(serverRunning: false);
            World.RunUntil(() => SpheroApp.Instance.TrickManager.GetTrickById("spaz").Cost == 321);

            Assert.Equal(321u, SpheroApp.Instance.TrickManager.GetTrickById("spaz").Cost);
        }

        [Fact]
        public void ADiagnosticsReportFromTheRobotIsSentToTheService()
        {
            var robot = StartGame();
            // Adding the RunL1LoggerOnStart object starts the report, which is posted keyed by the
            // robot's identifier.
            new GameObject("Diagnostics", typeof(RunL1LoggerOnStart));
            World.RunUntil(() => m_server.Diagnostics.ContainsKey(robot.Identifier));

            // The report writes the serial number without its colons.
            Assert.Contains("Serial: " + robot.SerialNumber.Replace(":", ""), m_server.Diagnostics[robot.Identifier]);
        }

        [Fact]
        public void AWebPageButtonOpensItsAddressWithTheRobotsAddressFilledIn()
        {
            var robot = StartGame();
            var go = new GameObject("Join");
            go.SetActive(false);
            go.AddComponent<AfterEffectAnimation>();
            var entry = go.AddComponent<MainMenuEntry>();
            // The link has two placeholders: {0} takes the robot's serial number as it is, and {1}
            // the name of the button's GameObject.
            World.SetField(go.AddComponent<JoinedMailingListClickHandler>(), "m_mailingListLink", "https://list.example/join?robot={0}&from={1}");
            go.SetActive(true);
            // A frame before the click lets the components start.
            EngineLoop.RunFrame(1f / 60f);

            entry.PromoButtonClicked();
            // The page opens in the inline web view on the next frame, and the settings note that
            // the mailing list was joined.
            EngineLoop.RunFrame(1f / 60f);

            Assert.Equal("https://list.example/join?robot=" + robot.SerialNumber + "&from=Join", EtceteraAndroid.inlineWebViewUrl);
            Assert.True(SpheroApp.Instance.SettingsControl.JoinedMailingList);
        }
    }
}
