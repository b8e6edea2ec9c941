/*
 * Each test starts the game with its robot online, loads a named scene, runs it for one frame and
 * builds that scene's objects with World.Make, giving private fields as name/value pairs. It then
 * drives engine time with EngineLoop.RunFrame, RunFor or World.RunUntil before checking the active
 * scene, the mock device, settings or UI state. Helpers build the naming scene, the intro
 * cinematic and the main-menu carousel. The carousel's entry lists are private objects reached by
 * reflection. Objects whose fields must be in place before they start are made on an inactive
 * GameObject and switched on afterwards. Frames are 1/60 s, so each duration in the checks is in
 * seconds of engine time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MMT;
using RennoVex;
using RennoVex.Internal.Mock;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Firmware update, naming the robot, the intro cinematic, the main menu's promo carousel and stats entry, mission comics.</summary>
    public class FirmwareAndMenuTests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so every test
        /// begins from a reset engine loop.
        /// </summary>
        public void Dispose() => EngineLoop.Reset();

        // The game as the player starts it, run until its robot is online.
        static SpheroApp StartApp()
        {
            return World.StartGame();
        }

        /// <summary>
        /// This looks up the mock device behind the app's robot by its identifier, so a test can
        /// read what actually reached the device, such as its name.
        /// </summary>
        static MockNativeRobot Device => MockNativeRobot.WithIdentifier(SpheroApp.Instance.Sphero.Identifier);

        static string Scene => SceneManager.GetActiveScene().name;

        // The game loads a scene; what the test then builds is that scene's.
        static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrame(1f / 60f);
        }

        [Fact]
        public void FirmwareUpdateRunsFromTheGameControlToSuccessWithProgressShown()
        {
            StartApp();
            Load("FirmwareScene");
            var bar = World.Make<FirmwareProgressBar>("Bar").GetComponent<UISlider>();
            World.Make<FirmwareUpdateControl>("Firmware", ("_levelToLoadOnComplete", "DriveScene"));

            // The check comes at 0.6 s, mid-way through the update. The range 0.2 to 0.8 rejects
            // both a bar that never moved and one already full, and the scene must not have
            // changed yet.
            EngineLoop.RunFor(0.6f);
            Assert.InRange(bar.value, 0.2f, 0.8f);
            Assert.Equal("FirmwareScene", Scene);
            // Stepping continues until the level named by _levelToLoadOnComplete becomes active.
            World.RunUntil(() => Scene == "DriveScene");

            Assert.Equal("DriveScene", Scene);
            Assert.True(SpheroApp.Instance.Sphero.IsOnline);
        }

        [Fact]
        public void AFirmwareErrorFlashesAgain()
        {
            var app = StartApp();
            Load("FirmwareScene");
            World.Make<FirmwareUpdateControl>("Firmware", ("_levelToLoadOnComplete", "DriveScene"));
            EngineLoop.RunFrame(1f / 60f);
            var firmware = ((Robot)app.Sphero).FirmwareControl;

            // A PowerLow firmware error is pushed through the bridge as an update for this robot's
            // identifier. After one frame the firmware control is expected to be flashing again.
            RennoVex.Internal.Bridge.BridgeBase.Instance.Dispatch(RennoVex.Internal.Bridge.BridgeUpdateFactory.CreateFirmwareErrorUpdate(
                app.Sphero.Identifier, (byte)RennoVex.Internal.FirmwareUpdate.FirmwareError.PowerLow));
            EngineLoop.RunFrame(1f / 60f);

            Assert.True(firmware.IsFlashing);
        }

        // The naming scene: the name input, its submit button and the level it leads to.
        static (UIInput input, SubmitNameButton submit) NamingScene(int maxBytes)
        {
            Load("NameSphero");
            var input = World.Make<UIInput>("NameInput");
            input.gameObject.AddComponent<SpheroNameInput>();
            // m_nameMaxByteLength caps the name in UTF-8 bytes rather than in characters; the
            // tests use 16 and 4.
            var submit = World.Make<SubmitNameButton>("Submit", ("m_nameInput", input), ("m_nameMaxByteLength", maxBytes));
            World.Make<LoadLevelAfterNamingSphero>("Next", ("m_levelToLoad", "DriveScene"), ("m_submitButton", submit));
            EngineLoop.RunFrame(1f / 60f);
            return (input, submit);
        }

        [Fact]
        public void NamingTheRobotSetsItsNameOnTheDevice()
        {
            var app = StartApp();
            var (input, submit) = NamingScene(16);

            // The text is inserted, submitted and then the button is clicked. The 0.1 s run lets
            // the name reach the device and the settings, and lets DriveScene load.
            input.Insert("Rolly");
            input.Submit();
            UICamera.Click(submit.gameObject, 0, Vector2.zero);
            EngineLoop.RunFor(0.1f);

            Assert.Equal("Rolly", Device.Name);
            Assert.Equal("Rolly", app.SettingsControl.SpheroName);
            Assert.Equal("DriveScene", Scene);
        }

        [Fact]
        public void ANameIsCutAtItsByteLengthAndAnEmptyOneIsNotSent()
        {
            var app = StartApp();
            var name = Device.Name;
            var (input, submit) = NamingScene(4);

            // The input is still empty here. The device keeps the name it had before, and the
            // robot is not marked as named.
            input.Submit();
            UICamera.Click(submit.gameObject, 0, Vector2.zero);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(name, Device.Name);
            Assert.False(app.SettingsControl.SpheroHasBeenNamed);

            // With the 4-byte cap, B (1) plus é (2) plus l (1) makes 4. The next l would make 5,
            // so it and the a are cut.
            input.Insert("Bé\nlla");   // é is two bytes in UTF-8; a new line is refused
            Assert.Equal("Bél", input.value);
        }

        // The intro cinematic's scene: the movie, its subtitle label and one subtitle line.
        static MobileMovieTexture CinematicScene(float length)
        {
            Load("IntroCinematic");
            // The movie lasts m_length seconds, and its single subtitle is shown from 0.5 s for 1
            // s, so up to 1.5 s.
            var movie = World.Make<MobileMovieTexture>("Movie", ("m_length", length));
            var label = World.Make<UILabel>("Subtitle");
            var subtitle = new MovieSubtitle();
            World.SetField(subtitle, "m_startTime", 0.5f);
            World.SetField(subtitle, "m_duration", 1f);
            World.SetField(subtitle, "m_localizedKey", "IntroLine1");
            World.Make<MovieController>("Cinematic", ("m_movieTexture", movie), ("m_label", label),
                ("m_subtitles", new List<MovieSubtitle> { subtitle }));
            return movie;
        }

        [Fact]
        public void TheIntroCinematicPlaysAndLoadsItsNextScene()
        {
            StartApp();
            var movie = CinematicScene(3f);

            // At 1 s the movie is still playing, and the subtitle window from 0.5 to 1.5 s is
            // open, so the label holds the subtitle's key.
            EngineLoop.RunFor(1f);
            Assert.True(movie.IsPlaying);
            Assert.Equal("IntroLine1", GameObject.Find("Subtitle").GetComponent<UILabel>().text);
            // The total run is 1 + 2.2 = 3.2 s, past the 3 s length, so the movie has ended and
            // the next scene has loaded.
            EngineLoop.RunFor(2.2f);

            Assert.False(movie.IsPlaying);
            Assert.True(MovieController.s_cinematicShown);
            Assert.Equal(MovieController.s_nextSceneToShow, Scene);
        }

        [Fact]
        public void AnUnnamedRobotIsNamedAfterTheCinematic()
        {
            var app = StartApp();
            // The robot is given the name Sphero-RGB, which the test treats as not yet named.
            // After a 1 s movie run for 1.2 s, the game is expected to go to the naming scene.
            app.Sphero.Name = "Sphero-RGB";
            CinematicScene(1f);

            EngineLoop.RunFor(1.2f);

            Assert.Equal("NameSphero", Scene);
        }

        // An entry of the carousel as its prefab holds it: an animation of the given frames at 30 a second.
        static MainMenuEntry Entry(Transform prefabs, string name, int frames, int overlapFrame = -1)
        {
            var go = new GameObject(name);
            go.transform.parent = prefabs;
            // At 30 frames a second, 30 frames make an entry last 1 s and 300 frames make it last
            // 10 s.
            World.SetField(go.AddComponent<AfterEffectAnimation>(), "m_frameCount", frames);
            var entry = go.AddComponent<MainMenuEntry>();
            // An overlap frame of -1 is the default used by entries without overlap; the last test
            // passes 15, the middle of a 30-frame entry.
            World.SetField(entry, "m_overlapFrame", overlapFrame);
            return entry;
        }

        static MainMenuCycler Carousel(params (string list, MainMenuEntry[] entries)[] lists)
        {
            World.Make<ColorSchemeConfigurator>("Schemes", ("m_colorSchemes", new[] { World.Make<ColorScheme>("DriveBlue", ("m_name", "DriveBlue")) }));
            var go = new GameObject("MainMenu");
            // The object stays inactive while the pool and the entry lists are filled, so the
            // cycler starts only at SetActive(true), with all of them in place.
            go.SetActive(false);
            var pool = go.AddComponent<MainMenuEntryPool>();
            var cycler = go.AddComponent<MainMenuCycler>();
            World.SetField(cycler, "m_objectPool", pool);
            foreach (var (list, entries) in lists)
                World.SetField(typeof(MainMenuCycler).GetField(list, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cycler), "m_aEntries", entries.ToList());
            go.SetActive(true);
            EngineLoop.RunFrame(1f / 60f);
            return cycler;
        }

        [Fact]
        public void TheMainMenuCyclesItsEntries()
        {
            StartApp();
            Load("MainMenu");
            var prefabs = new GameObject("Prefabs");
            // The parent of the entry prefabs is kept inactive, so the entries built under it stay
            // dormant and are not counted as the cycler's children.
            prefabs.SetActive(false);
            var cycler = Carousel(("m_featuredAppEntries", new[] { Entry(prefabs.transform, "App", 30) }),
                ("m_promotionEntries", new[] { Entry(prefabs.transform, "Promo", 30) }),
                ("m_emailEntries", new[] { Entry(prefabs.transform, "Email", 30) }));

            var seen = new List<MainMenuCycler.PromoType> { cycler.CurrentPromoType };
            for (int i = 0; i < 4; i++)
            {
                var shown = cycler.CurrentPromoType;
                // Each wait allows up to 2 s for the promo type to change, while an entry of 30
                // frames lasts 1 s.
                World.RunUntil(() => cycler.CurrentPromoType != shown, 2f);
                seen.Add(cycler.CurrentPromoType);
            }

            // Stat has no entries, so it is passed over.
            Assert.Equal(new[] { MainMenuCycler.PromoType.EmailPromotion, MainMenuCycler.PromoType.FeaturedApp,
                MainMenuCycler.PromoType.Promotion, MainMenuCycler.PromoType.EmailPromotion, MainMenuCycler.PromoType.FeaturedApp }, seen);
            // After four changes, only the entry now shown, App, is expected among the cycler's
            // children.
            Assert.Equal(new[] { "App" }, cycler.GetComponentsInChildren<MainMenuEntry>().Select(e => e.name));
        }

        [Fact]
        public void ClickingTheStatsEntryOpensTheStatsScreen()
        {
            StartApp();
            Load("MainMenu");
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // Three hundred frames keep the stats entry on show for 10 s, well past the click
            // below.
            var stats = Entry(prefabs.transform, "Stats", 300);
            World.SetField(stats.gameObject.AddComponent<StatsClickHandler>(), "m_statsLevelName", "StatsScene");
            var cycler = Carousel(("m_statEntries", new[] { stats }));
            var button = World.Make<MainMenuPromoButton>("PromoButton", ("m_cycler", cycler));
            EngineLoop.RunFrame(1f / 60f);

            // The click is on the promo button, which the test linked to the cycler. One frame
            // later, the scene named by the handler's m_statsLevelName is expected to be active.
            UICamera.Click(button.gameObject, 0, Vector2.zero);
            EngineLoop.RunFrame(1f / 60f);

            Assert.Equal("StatsScene", Scene);
        }

        [Fact]
        public void AMissionComicShowsForItsDurationThenCompletes()
        {
            StartApp();
            var go = new GameObject("Comics");
            go.SetActive(false);
            // The controller's camera, root and attach point are all set on the inactive object
            // before it is switched on.
            var controller = go.AddComponent<MissionComicController>();
            World.SetField(controller, "m_camera", go.AddComponent<Camera>());
            World.SetField(controller, "m_root", go.AddComponent<UIRoot>());
            World.SetField(controller, "m_comicAttachPoint", go);
            go.SetActive(true);
            EngineLoop.RunFrame(1f / 60f);
            MissionComic completed = null;

            // At 1 s the Phase1 sprite is shown and the comic is not yet complete. By 3.5 s it has
            // completed and the Comics object is gone.
            MissionComicShower.Show("Phase1", controller).ComicCompleted += (c, comic) => completed = comic;
            EngineLoop.RunFor(1f);
            Assert.Equal("Phase1", go.GetComponentInChildren<UISprite>().spriteName);
            Assert.Null(completed);
            EngineLoop.RunFor(2.5f);

            Assert.NotNull(completed);
            // In the Unity style, == null is true for a destroyed object, so this checks that the
            // comic's object was destroyed.
            Assert.True(go == null);
        }

        [Fact]
        public void AnEntryWithAnOverlapFrameStartsTheNextBeforeItEnds()
        {
            StartApp();
            Load("MainMenu");
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var cycler = Carousel(("m_featuredAppEntries", new[] { Entry(prefabs.transform, "App", 30, 15) }),
                ("m_emailEntries", new[] { Entry(prefabs.transform, "Email", 30, 15) }));

            // An overlap frame of 15 in a 30-frame entry comes at 0.5 s. By 0.6 s the next entry
            // has started while the one before still plays, so two entries are under the cycler.
            EngineLoop.RunFor(0.6f);

            Assert.Equal(MainMenuCycler.PromoType.FeaturedApp, cycler.CurrentPromoType);
            Assert.Equal(2, cycler.GetComponentsInChildren<MainMenuEntry>().Length);
        }
    }
}
