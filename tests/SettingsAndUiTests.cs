/*
 * Tests the screens around driving: UI states and the back key, dialogs and notifications, the
 * camera drift, sound, handedness, drive and robot settings, the colour wheel and schemes, the
 * back button during a supply drop, notification flashes, element groups, the settings slide and
 * named audio sources. Tests on bare UI reset the engine loop and build only the objects they
 * need; the others start the game with StartApp and read the mock robot through Device. A second
 * StartApp with clearPlayerPrefs false acts as a restart, so the assertions after it check what
 * was saved. Click runs one frame after each click so that per-frame handlers have acted before
 * the asserts.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RennoVex;
using RennoVex.Internal.Mock;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The screens that hold the game together: UI states, dialogs, the back button, settings, palettes, sounds.</summary>
    public class SettingsAndUiTests : System.IDisposable
    {
        const float Frame = 1f / 60f;

        /// <summary>
        /// Runs after each test so the next one starts from an empty engine loop.
        /// </summary>
        public void Dispose() => EngineLoop.Reset();

        // The game as the player starts it, run until its robot is online. A restart keeps the PlayerPrefs.
        static SpheroApp StartApp(bool clearPlayerPrefs)
        {
            // With clearPlayerPrefs false the saved settings stay, which is how the tests check
            // that a choice survives a restart.
            return World.StartGame(clearPlayerPrefs);
        }

        /// <summary>
        /// The mock robot is looked up by the current app's identifier on every access, so after a
        /// restart it resolves to the new app's robot.
        /// </summary>
        static MockNativeRobot Device => MockNativeRobot.WithIdentifier(SpheroApp.Instance.Sphero.Identifier);

        static void Click(Component c)
        {
            // Touch 0 at screen point zero; the frame after it lets the handlers finish their
            // work.
            UICamera.Click(c.gameObject, 0, Vector2.zero);
            EngineLoop.RunFrame(Frame);
        }

        [Fact]
        public void AUIStateChangeShowsTheElementsOfTheNewStateAndRemovesTheRootOfTheOld()
        {
            // No game is started here: only the manager and the objects the test adds take part.
            EngineLoop.Reset();
            var manager = new GameObject("UI").AddComponent<UIStateManager>();
            var selectOnly = new GameObject("ChallengeSelectButton");
            // Active only in ChallengeSelect, so it is off in the starting state after the first
            // frame.
            World.SetField(selectOnly.AddComponent<ActivateForUIState>(), "m_aStates", new[] { UIStateManager.States.ChallengeSelect });
            var driveRoot = new GameObject("DriveUI");
            // A state root is removed when its state is left; the assert checks it with Unity's
            // null comparison, which is true for destroyed objects.
            driveRoot.AddComponent<UIStateRoot>();
            EngineLoop.RunFrame(Frame);
            Assert.False(selectOnly.activeSelf);

            manager.ChangeState(UIStateManager.States.ChallengeSelect);
            // Gives the state change time to complete before the new state is read.
            EngineLoop.RunFor(0.1f);

            Assert.Equal(UIStateManager.States.ChallengeSelect, manager.CurrentState);
            Assert.True(selectOnly.activeSelf);
            Assert.True(driveRoot == null);
        }

        [Fact]
        public void WhileAStateChangeIsPendingFurtherRequestsAreDropped()
        {
            EngineLoop.Reset();
            var manager = new GameObject("UI").AddComponent<UIStateManager>();
            EngineLoop.RunFrame(Frame);

            // A change 0.5 s away is pending; the immediate request that follows is dropped. About
            // 0.32 s in the state is still Driving, and about 0.62 s in it is ChallengeSelect.
            manager.ChangeState(UIStateManager.States.ChallengeSelect, 0.5f);
            EngineLoop.RunFrame(Frame);
            manager.ChangeState(UIStateManager.States.ChallengeFail, 0f);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(UIStateManager.States.Driving, manager.CurrentState);

            EngineLoop.RunFor(0.3f);
            Assert.Equal(UIStateManager.States.ChallengeSelect, manager.CurrentState);
        }

        [Fact]
        public void TheBackKeyLeavesTheCurrentStateForItsTarget()
        {
            EngineLoop.Reset();
            var manager = new GameObject("UI").AddComponent<UIStateManager>();
            // Starts in ChallengeSelect, with the back handler pointing at Driving.
            World.SetField(manager, "m_state", UIStateManager.States.ChallengeSelect);
            World.SetField(new GameObject("Back").AddComponent<SwitchStateOnBackPressed>(), "m_state", UIStateManager.States.Driving);
            EngineLoop.RunFrame(Frame);

            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.RunFrame(Frame);
            // The state is unchanged in the frame the key goes down; the switch shows only after
            // the key is released and 0.1 s has run.
            Assert.Equal(UIStateManager.States.ChallengeSelect, manager.CurrentState);
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.RunFor(0.1f);

            Assert.Equal(UIStateManager.States.Driving, manager.CurrentState);
        }

        [Fact]
        public void AGamepadsStickDrivesTheRobotAndItsButtonBoosts()
        {
            var app = StartApp(clearPlayerPrefs: true);
            // A gamepad controller and a Boost button that answers the "Boost" input button as
            // well as clicks.
            World.Make<Controller>("Pad");
            World.Scene("Boost", (typeof(BoxCollider), null, null), (typeof(PaletteButton), null, null),
                (typeof(BoostButton), null, null), (typeof(PaletteButtonSignalWithButtonPress), null, null));
            Input.SetJoystickNames("Gamepad");
            Input.SetAxis("Horizontal", 1f);
            EngineLoop.RunFor(5.1f);   // ControllerControl looks for a gamepad every 5 s

            // A full right stick gives a heading of 90 degrees and a speed above zero.
            Assert.Equal(90, Device.Heading);
            Assert.True(Device.Speed > 0);
            Input.SetButton("Boost", true);
            EngineLoop.RunFrame(Frame);
            // Holding the Boost input button starts boosting within one frame.
            Assert.True(app.DriveControl.IsBoosting());

            // Calibrating while boosting rolls at speed 0, so the robot stands still.
            app.DriveControl.Calibrate();
            Assert.Equal(0, Device.Speed);
        }

        [Fact]
        public void ADialogShowsACopyWithItsTextsAndItsButtonDismissesItWithTheButtonsResult()
        {
            EngineLoop.Reset();
            // The prefab is built and then deactivated; Show is expected to show an active copy of
            // it.
            var prefab = new GameObject("Dialog");
            var dialog = prefab.AddComponent<Dialog>();
            var description = new GameObject("Description");
            description.transform.parent = prefab.transform;
            description.AddComponent<UILabel>();
            World.SetField(description.AddComponent<DialogDescriptionLabel>(), "m_dialog", dialog);
            var cancel = new GameObject("Cancel");
            cancel.transform.parent = prefab.transform;
            World.SetField(cancel.AddComponent<DialogDismissButton>(), "m_dialog", dialog);
            World.SetField(cancel.GetComponent<DialogDismissButton>(), "m_result", Dialog.Result.Cancel);
            // Destroys the shown copy once it is dismissed, which the end of the test checks.
            World.SetField(prefab.AddComponent<DialogDestroyWhenDismissed>(), "m_dialog", dialog);
            prefab.SetActive(false);

            Dialog.Result? result = null;
            dialog.Show(new Dialog.Configuration { DescriptionKey = "CANCEL_MISSION?", DialogDismissedDelegateHandler = r => result = r });
            EngineLoop.RunFrame(Frame);

            // FindObjectsOfType skips inactive objects, so the single description label found
            // belongs to the copy and not to the inactive prefab.
            var copy = Assert.Single(Object.FindObjectsOfType<DialogDescriptionLabel>()).transform.parent.gameObject;
            Assert.NotSame(prefab, copy);
            Assert.Equal("CANCEL_MISSION?", copy.GetComponentInChildren<UILabel>().text);

            UICamera.Click(copy.transform.Find("Cancel").gameObject, 0, Vector2.zero);
            EngineLoop.RunFrame(Frame);

            // The handler received the Cancel result set on the dismiss button, and the prefab is
            // still there after the copy went.
            Assert.Equal(Dialog.Result.Cancel, result);
            Assert.True(copy == null);
            Assert.True(prefab != null);
        }
        [Fact]
        public void NotificationsShowOneAtATimeAndEachAnswerGoesToItsHandler()
        {
            EngineLoop.Reset();
            var answers = new List<(ulong, UserNotificationManager.NotificationResultType)>();
            var manager = UserNotificationManager.Instance;
            // The first notification is shown at once; the second waits until the first is
            // answered.
            ulong first = manager.AddYesNoCancelNotification("SURE?", (id, r) => answers.Add((id, r)));
            ulong second = manager.AddRawConfirmationNotification("Saved", (id, r) => answers.Add((id, r)));
            // The alert lists title, message and then the button labels.
            Assert.Equal(new[] { "Alert", "SURE?", "YES", "NO" }, EtceteraAndroid.currentAlert);

            // Answering NO reaches only the first handler, and the queued confirmation is shown
            // next with its single button.
            EtceteraAndroidManager.alertButtonClicked("NO");
            Assert.Equal((first, UserNotificationManager.NotificationResultType.No), Assert.Single(answers));
            Assert.Equal(new[] { "Alert", "Saved", "BTN_OK" }, EtceteraAndroid.currentAlert);

            // Dismissing an alert without a button counts as Cancel.
            EtceteraAndroidManager.alertCancelled();
            Assert.Equal((second, UserNotificationManager.NotificationResultType.Cancel), answers[1]);
            // Once the queue is empty no alert is shown.
            Assert.Null(EtceteraAndroid.currentAlert);
        }
        [Fact]
        public void TheShiftingCameraDriftsAroundItsStartWithinTheConfiguredRadius()
        {
            EngineLoop.Reset();
            var configurator = new GameObject("CameraShift");
            // Inactive while the oscillation settings are set, so it starts with them.
            configurator.SetActive(false);
            var config = configurator.AddComponent<ShiftingCameraControllerConfigurator>();
            World.SetField(config, "m_randomAngleOscillation", new Vector3(4f, 4f, 0f));
            World.SetField(config, "m_randomTranslationOscillationRadius", 0.5f);
            World.SetField(config, "m_minOscillationTime", 0.5f);
            World.SetField(config, "m_maxOscillationTime", 1f);
            configurator.SetActive(true);
            var camera = new GameObject("Camera");
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            camera.AddComponent<ShiftingCamera>();

            var seen = new List<Vector3>();
            // 180 frames are three seconds, several oscillation periods of 0.5 to 1 s.
            for (int i = 0; i < 180; i++)
            {
                EngineLoop.RunFrame(Frame);
                seen.Add(camera.transform.localPosition - new Vector3(0f, 0f, -10f));
            }

            // Each offset from the start stays within the 0.5 radius, with a small float
            // tolerance, and never moves along z.
            Assert.All(seen, offset => Assert.True(offset.magnitude <= 0.5f + 1e-4f && offset.z == 0f));
            // The camera has moved over the run, so the drift is not stuck at its start.
            Assert.True(seen[0] != seen[179]);
        }
        [Fact]
        public void SoundSwitchedOffOnTheSettingsScreenSilencesButtonsAndStaysOffAfterARestart()
        {
            var app = StartApp(clearPlayerPrefs: true);
            // Button sounds are played on the listener's AudioSource, which the asserts read.
            var listener = World.Make<AudioListener>("Camera");
            var click = Resources.Load<AudioClip>("Sounds/Click");
            var button = World.Make<ButtonSoundWithSettings>("PlayButton", ("audioClip", click));
            var soundToggle = World.Make<SoundToggleButton>("SoundToggle");
            EngineLoop.RunFrame(Frame);
            // After the PlayerPrefs are cleared, sound starts on.
            Assert.True(soundToggle.GetComponent<UIToggleButton>().IsToggled);

            Click(button);
            var source = listener.GetComponent<AudioSource>();
            Assert.Same(click, source.lastOneShot);

            Click(soundToggle);
            Assert.False(app.SettingsControl.HasSound);
            // Another clip, so a sound played while muted would change lastOneShot; it stays the
            // earlier click.
            button.audioClip = Resources.Load<AudioClip>("Sounds/Other");
            Click(button);
            Assert.Same(click, source.lastOneShot);

            // After a restart sound is still off and a new toggle starts untoggled.
            StartApp(clearPlayerPrefs: false);
            Assert.False(SpheroApp.Instance.SettingsControl.HasSound);
            var again = World.Make<SoundToggleButton>("SoundToggle");
            EngineLoop.RunFrame(Frame);
            Assert.False(again.GetComponent<UIToggleButton>().IsToggled);
        }

        [Fact]
        public void TheCalibrationLoopPlaysWhileAimingAndStopsWhenAimingEnds()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var listener = World.Make<AudioListener>("Camera");
            // Only start and loop sounds are set, so stopping has nothing to play at the end.
            World.Make<PlayCalibrationSounds>("CalibrationSounds", ("m_calibrationStartedSound", Resources.Load<AudioClip>("Sounds/Click")),
                ("m_calibratingSound", Resources.Load<AudioClip>("Sounds/Other"))); // no end sound
            EngineLoop.RunFrame(Frame);

            app.DriveControl.StartAiming();
            var source = listener.GetComponent<AudioSource>();
            // The calibration loop plays while aiming and stops as soon as aiming stops.
            Assert.True(source.isPlaying);
            app.DriveControl.StopAiming();
            Assert.False(source.isPlaying);
        }

        [Fact]
        public void TheHandednessButtonMirrorsTheAnchoredUIAndTheChoiceSurvivesARestart()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var root = new GameObject("UIRoot");
            var corner = new GameObject("BoostCorner");
            corner.transform.parent = root.transform;
            // Anchored bottom left, the layout for the default left-handed setting.
            corner.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
            root.AddComponent<HandednessAwareUIRoot>();
            var swap = World.Make<HandednessSwapButton>("Handedness");
            EngineLoop.RunFor(0.1f);
            Assert.False(app.SettingsControl.IsRightHanded);
            Assert.Equal(UIAnchor.Side.BottomLeft, corner.GetComponent<UIAnchor>().side);

            Click(swap);
            Assert.True(app.SettingsControl.IsRightHanded);
            Assert.Equal(UIAnchor.Side.BottomRight, corner.GetComponent<UIAnchor>().side);
            // Right-handed moves the anchor to bottom right and mirrors the element with a
            // negative x scale.
            Assert.True(corner.transform.localScale.x < 0f);

            StartApp(clearPlayerPrefs: false);
            Assert.True(SpheroApp.Instance.SettingsControl.IsRightHanded);
        }

        [Fact]
        public void SpeedExpoAndDriveTypeSettingsChangeTheRollsAndSurviveARestart()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var speed = World.Make<SpeedSlider>("Speed");
            var expo = World.Make<ExpoDriveToggle>("Expo");
            var tilt = World.Make<TiltDriveButton>("Tilt");
            EngineLoop.RunFrame(Frame);
            // Exponential drive starts on after the PlayerPrefs are cleared.
            Assert.True(expo.GetComponent<UIToggle>().value);

            speed.GetComponent<UISlider>().value = 0.2f;   // the slider runs against the speed
            app.DriveControl.Drive(new Vector2(0f, 0.5f));
            EngineLoop.RunFrame(Frame);
            Assert.Equal(0.8f, app.DriveControl.SpeedScale, 3);
            // The expo curve squares the 0.5 stick: 0.25 × 0.8 × 255 gives 51.
            Assert.Equal((byte)(0.5f * 0.5f * 0.8f * 255), Device.Speed);

            Click(expo);
            app.DriveControl.Drive(new Vector2(0f, 0.5f));
            EngineLoop.RunFrame(Frame);
            // With expo off the stick is linear: 0.5 × 0.8 × 255 gives 102.
            Assert.Equal((byte)(0.5f * 0.8f * 255), Device.Speed);

            Click(tilt);
            Assert.Equal(DriveControlType.TILT, app.SettingsControl.DriveControlType);

            // Speed scale, linear drive and tilt control all come back after a restart.
            app = StartApp(clearPlayerPrefs: false);
            Assert.Equal(0.8f, app.DriveControl.SpeedScale, 3);
            Assert.False(app.DriveControl.SpeedExponential);
            Assert.Equal(DriveControlType.TILT, app.SettingsControl.DriveControlType);
        }

        // The colour wheel: a 100 x 100 sprite seen by an orthographic camera 50 units high, so a screen point maps to
        // the wheel's local point (x, y) = ((px / W * 2 - 1) * aspect, (py / H * 2 - 1)) * 50.
        static ColorSelectController ColorWheel()
        {
            var camera = new GameObject("UICamera").AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 50f;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            var go = new GameObject("ColorWheel");
            // Inactive while the reticule, swatch and radii are set.
            go.SetActive(false);
            var wheel = go.AddComponent<ColorSelectController>();
            World.SetField(wheel, "m_reticule", new GameObject("Reticule").transform);
            World.SetField(wheel, "m_selectedColorSprite", new GameObject("Swatch").AddComponent<UISprite>());
            World.SetField(wheel, "m_minRadius", 0.2f);
            // The level settings live in a nested object that is read through reflection, and its
            // ring radii are set on it.
            var level = typeof(ColorSelectController).GetField("m_colorLevel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wheel);
            World.SetField(level, "m_ringRadius", 0.9f);
            World.SetField(level, "m_ringMaxRadius", 1f);
            go.SetActive(true);
            return wheel;
        }

        static void Touch(ColorSelectController wheel, float x, float y)
        {
            // Inverts the mapping in the comment above ColorWheel; the point (0, 40) lands at half
            // the width and at 0.9 of the height.
            var screen = new Vector2((x / 50f / ((float)Screen.width / Screen.height) + 1f) / 2f * Screen.width, (y / 50f + 1f) / 2f * Screen.height);
            // A press and release at the same point, followed by a frame so the colour reaches the
            // ball.
            UICamera.Press(wheel.gameObject, 0, screen, true);
            UICamera.Press(wheel.gameObject, 0, screen, false);
            EngineLoop.RunFrame(Frame);
        }

        [Fact]
        public void TheColourWheelLightsTheBallCommitKeepsTheColourAndRevertGoesBackToIt()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var wheel = ColorWheel();
            var commit = World.Make<CommitColorButton>("Commit");
            var revert = World.Make<RevertColorButton>("Revert");
            EngineLoop.RunFrame(Frame);

            Touch(wheel, 0f, 40f);   // top of the wheel: hue 0, lightness (0.8 - 0.2) / (0.86 - 0.2) / 2
            Assert.Equal(0f, app.DriveControl.Color.Hue, 3);
            Assert.Equal(0.6f / 0.66f / 2f, app.DriveControl.Color.Lightness, 3);
            Assert.Equal(new byte[] { 231, 0, 0 }, Device.LedColor);
            // Commit stores this red as the colour to return to.
            Click(commit);

            Touch(wheel, -40f, 0f);  // left: a quarter turn on, hue pi / 2
            Assert.Equal(Mathf.PI / 2f, app.DriveControl.Color.Hue, 3);
            Assert.NotEqual(new byte[] { 231, 0, 0 }, Device.LedColor);

            // Revert goes back to the committed colour and not to the last touch.
            Click(revert);
            Assert.Equal(new byte[] { 231, 0, 0 }, Device.LedColor);

            // After a restart the committed colour's lightness and the LED colour come back.
            StartApp(clearPlayerPrefs: false);
            Assert.Equal(0.6f / 0.66f / 2f, SpheroApp.Instance.DriveControl.Color.Lightness, 3);
            Assert.Equal(new byte[] { 231, 0, 0 }, Device.LedColor);
        }

        static ColorScheme Scheme(string name, Color active)
        {
            // One palette for each element type, all with the same active colour, so every element
            // kind shows the scheme's colour.
            var palettes = new PaletteManager.ElementPalette[(int)PaletteManager.ElementPaletteTypes.Count];
            for (int i = 0; i < palettes.Length; i++)
                palettes[i] = new PaletteManager.ElementPalette { ActiveColor = active, InactiveColor = Color.black, PressedColor = Color.white };
            return World.Make<ColorScheme>(name, ("m_name", name), ("m_aElementPalettes", palettes));
        }

        static UISprite PaletteSprite(string name, System.Type element)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var sprite = go.AddComponent<UISprite>();
            go.AddComponent<ColorizableWidget>();
            var palette = go.AddComponent(element);
            // Only palette elements take a palette type; each of them here uses the Button
            // palette.
            if (palette is PaletteElementBase) World.SetField(palette, "m_elementPaletteType", PaletteManager.ElementPaletteTypes.Button);
            go.SetActive(true);
            return sprite;
        }

        [Fact]
        public void AColourSchemeChangeRecoloursThePaletteElementsAndTheHighlightFollowsTheBall()
        {
            var app = StartApp(clearPlayerPrefs: true);
            // Two schemes; the first one, blue, is in use at the start.
            World.Make<ColorSchemeConfigurator>("Schemes", ("m_colorSchemes", new[] { Scheme("DriveBlue", new Color(0f, 0f, 1f)), Scheme("Red", Color.red) }));
            var button = PaletteSprite("PlayButton", typeof(PaletteColorizable));
            var highlight = PaletteSprite("Ring", typeof(PaletteHighlightColorElement));
            var redTheme = World.Make<ChangeColorSchemeOnClick>("RedTheme", ("m_schemeName", "Red"));
            // Half a second lets the recolouring finish before the colour is read.
            EngineLoop.RunFor(0.5f);
            Assert.Equal(new Color(0f, 0f, 1f), button.color);

            Click(redTheme);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(Color.red, button.color);

            app.DriveControl.Color = new HSLColor(2f * Mathf.PI / 3f, 1f, 0.5f);
            EngineLoop.RunFor(0.5f);
            // After the ball turns green, the highlight element takes the ball's colour.
            Assert.Equal(app.DriveControl.Color.ToColor(), highlight.color);
        }
        [Fact]
        public void RobotSettingsReachTheRobotAndTheSleepTimerIsSentAgainAfterARestart()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var sleep = World.Make<AutoSleepSlider>("AutoSleep");
            var reconnect = World.Make<AutoReconnectSlider>("AutoReconnect");
            var tailLight = World.Make<UIToggle>("TailLight");
            // Added after the UIToggle so the toggle already exists next to it.
            tailLight.gameObject.AddComponent<TailLightToggle>();
            EngineLoop.RunFrame(Frame);
            Assert.Equal(600, Device.InactivityTimeout);   // the saved timer goes to the robot when the screen opens
            bool tailLightWasOn = tailLight.value;

            sleep.GetComponent<UISlider>().value = 0.5f;   // 60 + 0.5 * (6000 - 60) seconds
            Click(tailLight);
            reconnect.GetComponent<UISlider>().value = 0.1f;
            Object.Destroy(reconnect.gameObject);         // the delay is sent when the screen closes
            EngineLoop.RunFor(0.1f);

            // 60 + 0.5 × 5940 gives 3030 seconds, both in the settings and on the robot.
            Assert.Equal(3030, app.SettingsControl.AutoSleepTimer);
            Assert.Equal(3030, Device.InactivityTimeout);
            // Clicking the tail light toggle flips bit 8 of the robot's persistent option flags.
            Assert.Equal(!tailLightWasOn, (Device.PersistentOptionFlags & 8) != 0);
            // The robot receives these two bytes, and the app records a delay of 25.
            Assert.Equal(new byte[] { 1, 25 }, Device.AutoReconnect);
            Assert.Equal(25, app.Sphero.ConfigurationControl.AutoReconnectDelay);

            // A fresh sleep slider sends the saved 3030 again when the screen opens after a
            // restart.
            StartApp(clearPlayerPrefs: false);
            World.Make<AutoSleepSlider>("AutoSleep");
            EngineLoop.RunFrame(Frame);
            Assert.Equal(3030, Device.InactivityTimeout);
        }

        [Fact]
        public void AutoHeadingTurnsDrivingWithThePhoneAndPushCanBeSwitchedOffBothSurvivingARestart()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var autoHeading = World.Make<AutoHeadingAdjustCheckbox>("AutoHeading");
            var pushLabel = new GameObject("PushLabel").AddComponent<UILabel>();
            var push = World.Make<DisablePush>("Push", ("m_label", pushLabel));
            EngineLoop.RunFrame(Frame);
            // The phone is turned a quarter about z before driving forward.
            Input.SetGyroAttitude(Quaternion.Euler(0f, 0f, 90f));   // the phone turned a quarter

            app.DriveControl.Drive(Vector2.up);
            EngineLoop.RunFrame(Frame);
            // Without auto heading the phone's turn is ignored and forward stays heading 0.
            Assert.Equal(0, Device.Heading);
            app.DriveControl.Drive(Vector2.zero);

            Click(autoHeading);
            app.DriveControl.Drive(Vector2.up);
            EngineLoop.RunFrame(Frame);
            // With auto heading on, the quarter turn moves forward to heading 270.
            Assert.Equal(270, Device.Heading);

            Click(push);
            Click(push);
            // After two clicks push is off: the setting reads -1, no address is registered and the
            // label shows the push-off text.
            Assert.Equal(-1, app.SettingsControl.PushEnabled);
            Assert.Null(app.PushControl.RegisteredAddress);
            Assert.Equal("ADV_SET_PUSHOFF", pushLabel.text);

            app = StartApp(clearPlayerPrefs: false);
            // Auto heading and push off both come back after a restart.
            Assert.True(app.DriveControl.AutoHeadingAdjust);
            Assert.Equal(-1, app.SettingsControl.PushEnabled);
        }
        // The back button as a screen holds it: leave for a level, or (while a challenge or drop runs) ask to cancel it.
        static GameObject BackButton(string level)
        {
            var dialog = new GameObject("CancelDialog");
            // The dialog prefab stays inactive; its OK and Cancel buttons are named after their
            // results so the tests can find them by name.
            dialog.SetActive(false);
            var prefab = dialog.AddComponent<Dialog>();
            World.SetField(dialog.AddComponent<DialogDestroyWhenDismissed>(), "m_dialog", prefab);
            foreach (var result in new[] { Dialog.Result.OK, Dialog.Result.Cancel })
            {
                var button = new GameObject(result.ToString()).AddComponent<DialogDismissButton>();
                button.transform.parent = dialog.transform;
                World.SetField(button, "m_dialog", prefab);
                World.SetField(button, "m_result", result);
            }
            var back = new GameObject("Back");
            // Inactive while its four behaviours are added and set.
            back.SetActive(false);
            back.AddComponent<ButtonClickedBehaviour>();
            World.SetField(back.AddComponent<LoadLevelOnClickedEvent>(), "m_levelToLoad", level);
            World.SetField(back.AddComponent<CancelChallengeOnClickedEvent>(), "m_dialogPrefab", prefab);
            // While a drop runs, this manager switches off the level load, so a click asks about
            // cancelling first.
            back.AddComponent<BackButtonStateManager>();
            back.SetActive(true);
            return back;
        }

        /// <summary>
        /// The inactive prefab is skipped, so the one found is the dialog that is shown.
        /// </summary>
        static GameObject ShownDialog() => Assert.Single(Object.FindObjectsOfType<Dialog>()).gameObject;

        [Fact]
        public void BackLeavesForItsLevel()
        {
            StartApp(clearPlayerPrefs: true);
            var back = BackButton("MainMenu");
            EngineLoop.RunFrame(Frame);

            Click(back.transform);
            // The extra frame lets the level load finish before the scene name is read.
            EngineLoop.RunFrame(Frame);

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WhileADropRunsBackAsksFirstCancelKeepsPlayingAndOKAbandonsTheDrop()
        {
            StartApp(clearPlayerPrefs: true);
            var back = BackButton("MainMenu");
            EngineLoop.RunFrame(Frame);
            var drop = SupplyDrop.Instance;
            drop.StartGameWithKnownConfiguration(SupplyDrop.KnownConfigurations.Tutorial);
            EngineLoop.RunFrame(Frame);
            // A running drop switches off the level load on the back button.
            Assert.False(back.GetComponent<LoadLevelOnClickedEvent>().enabled);

            Click(back.transform);
            // The back click pauses the mission while the dialog is shown.
            Assert.True(drop.Mission.IsPaused);
            Click(ShownDialog().transform.Find("Cancel"));
            // Cancel resumes the drop and the dialog copy is destroyed.
            Assert.False(drop.Mission.IsPaused);
            Assert.Empty(Object.FindObjectsOfType<Dialog>());

            Click(back.transform);
            Click(ShownDialog().transform.Find("OK"));
            // OK ends the drop but stays in this scene: the level load is still switched off.
            Assert.False(drop.IsRunning);
            Assert.NotEqual("MainMenu", SceneManager.GetActiveScene().name);
        }
        [Fact]
        public void ANotificationFlashesTowardsTheBallColourInPingingBurstsUntilItEnds()
        {
            var app = StartApp(clearPlayerPrefs: true);
            World.Make<ColorSchemeConfigurator>("Schemes", ("m_colorSchemes", new[] { Scheme("DriveBlue", new Color(0f, 0f, 1f)) }));
            var listener = World.Make<AudioListener>("Camera");
            var button = PaletteSprite("TrickButton", typeof(PaletteColorizable));
            var ping = Resources.Load<AudioClip>("Sounds/Ping");
            World.SetField(button.gameObject.AddComponent<NotifyWidget>(), "NotificationSound", ping);
            var notify = button.GetComponent<NotifyWidget>();
            int pings = 0;
            notify.NotificationPing += () => pings++;
            // Red ball against a blue scheme, so the flash towards red shows in the r and b
            // channels.
            app.DriveControl.Color = new HSLColor(0f, 1f, 0.5f);   // a red ball
            EngineLoop.RunFor(0.5f);

            notify.StartNotification();
            EngineLoop.RunFor(0.2f);
            Assert.True(button.color.r > 0.5f && button.color.b < 0.5f);   // most of the way to red
            Assert.Same(ping, listener.GetComponent<AudioSource>().lastOneShot);
            EngineLoop.RunFor(2.2f);
            Assert.Equal(4, pings);   // two bursts of two flashes, 0.875 s apart

            notify.EndNotification();
            EngineLoop.RunFor(0.5f);
            Assert.False(notify.IsRunning);
            // Once the notification ends the button goes back to the scheme's blue.
            Assert.Equal(new Color(0f, 0f, 1f), button.color);
        }
        [Fact]
        public void AnElementGroupStateTurnsOnlyItsGroupsOnAndAnOverrideForcesAGroupOn()
        {
            StartApp(clearPlayerPrefs: true);
            var holder = new GameObject("IdleButtons");
            // The child is added while the holder is inactive, so AddChildrenToGroup finds it when
            // the holder wakes.
            holder.SetActive(false);
            World.SetField(holder.AddComponent<AddChildrenToGroup>(), "m_group", ElementGroupManager.Groups.Idle);
            var element = PaletteSprite("Calibrate", typeof(PaletteColorizable)).GetComponent<PaletteColorizable>();
            element.transform.parent = holder.transform;
            holder.SetActive(true);
            EngineLoop.RunFor(0.1f);
            var groups = LazySingletonBehaviour<ElementGroupManager>.Instance;
            Assert.True(element.IsActivated);   // idling shows the idle group

            // Driving does not show the idle group.
            groups.SetState(ElementGroupManager.GroupStates.Driving);
            Assert.False(element.IsActivated);
            // Forcing a group on shows it whatever the state; switching the force off hides it
            // again.
            groups.ForceGroupEnabled(ElementGroupManager.Groups.Idle, true);
            Assert.True(element.IsActivated);
            groups.ForceGroupEnabled(ElementGroupManager.Groups.Idle, false);
            Assert.False(element.IsActivated);
            groups.SetState(ElementGroupManager.GroupStates.LevelingUp);
            Assert.False(element.IsActivated);
            // Going back to Idling shows the idle group again.
            groups.SetState(ElementGroupManager.GroupStates.Idling);
            Assert.True(element.IsActivated);
        }
        [Fact]
        public void TheSettingsButtonSlidesTheSettingsScreenInAndOut()
        {
            EngineLoop.Reset();
            var go = new GameObject("Settings");
            go.SetActive(false);
            // SettingsUI comes with a ShowHideRoot, whose in and out tweens are set next.
            go.AddComponent<SettingsUI>();
            var root = go.GetComponent<ShowHideRoot>();
            foreach (var data in new[] { "m_animateInData", "m_animateOutData" })
            {
                var tween = typeof(ShowHideRoot).GetField(data, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(root);
                // Both tweens take 0.25 s and move to the left side.
                World.SetField(tween, "Duration", 0.25f);
                World.SetField(tween, "Side", UIAnchor.Side.Left);
            }
            go.SetActive(true);
            var button = World.Make<SettingsToggleButton>("SettingsButton");
            EngineLoop.RunFrame(Frame);
            // The settings screen starts hidden.
            Assert.False(go.activeSelf);

            Click(button);
            Assert.True(go.activeSelf && root.Shown);
            EngineLoop.RunFor(0.5f);
            // After 0.5 s, longer than the 0.25 s tween, the screen rests at its place.
            Assert.Equal(Vector3.zero, go.transform.localPosition);

            Click(button);
            Assert.False(root.Shown);
            EngineLoop.RunFor(0.5f);
            Assert.False(go.activeSelf);
            // Hiding slides it a full screen width to the left and deactivates it.
            Assert.Equal(-Screen.width, go.transform.localPosition.x);
        }
        [Fact]
        public void ANamedSourcePlaysOneClipAtATimeAndOneShotsLayerOverItOnTheListenersSource()
        {
            var app = StartApp(clearPlayerPrefs: true);
            var listener = World.Make<AudioListener>("Camera");
            var intro = Resources.Load<AudioClip>("Narration/Intro");
            var next = Resources.Load<AudioClip>("Narration/Next");

            // Both clips go to the named Narration source: the same source comes back, playing the
            // second clip in place of the first.
            var first = app.SoundPlayer.PlaySound(intro, AudioSourceName.Narration);
            var second = app.SoundPlayer.PlaySound(next, AudioSourceName.Narration);
            Assert.Same(first, second);
            Assert.Same(next, second.clip);
            Assert.True(second.isPlaying);

            // A one-shot takes the listener's first source, here the narration's, and plays over its clip.
            var shared = app.SoundPlayer.PlaySound(intro, 1f, 1f);
            Assert.Same(listener.GetComponent<AudioSource>(), shared);
            Assert.Same(intro, shared.lastOneShot);
            Assert.Same(next, shared.clip);
            Assert.True(shared.isPlaying);
        }
    }
}
