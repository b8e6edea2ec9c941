// The start (../shared/DESIGN.md, "The player"): plays the Unity player's part and no more. It makes the objects the
// game's first scene holds, runs frames at 60 a second of game time and takes typed host commands, one a line.
// Game time moves only in `wait` and in one start-up run of StartSeconds, long enough for the search to find the SDK's
// mock robot, connect it and load the next scene. Game types are found by name, so the player starts whatever of the
// game is in the build, says what is missing, and starts discovery itself when the game's search is not there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using RennoVex;
using RennoVex.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Start
{
    public static class Player
    {
        const float FrameSeconds = 1f / 60f;
        const float StartSeconds = 1f;
        const string FirstSceneName = "ConnectionScene";

        // The first scene as the editor holds it: object, component (by type name), and its serialized fields as
        // "field value" (a value naming an object refers to that object, or to its component of the field's type).
        static readonly (string obj, string component, string[] fields)[] FirstScene =
        {
            ("App", "SpheroApp", new[] { "m_connectionControl App", "m_driveControl App", "m_levelControl App",
                "m_consumableControl App", "m_pushControl App", "m_settingsControl App", "m_statusControl App",
                "m_analyticsControl App", "m_inAppPurchaseControl App", "m_coreReactorControl App", "m_streamingControl App",
                "m_bloomControl App", "m_trickUsageSettings App", "m_controllerControl App", "m_trickModifierControl App",
                "m_supplyDropLoader App" }),
            ("App", "ConnectionControl", new[] { "m_disconnectScene " + FirstSceneName }),
            ("App", "DriveControl", new string[0]), ("App", "LevelControl", new string[0]),
            ("App", "ConsumableControl", new string[0]), ("App", "PushControl", new string[0]),
            ("App", "SettingsControl", new string[0]), ("App", "StatusControl", new string[0]),
            ("App", "AnalyticsControl", new string[0]), ("App", "InAppPurchaseControl", new string[0]),
            ("App", "CoreReactorControl", new string[0]), ("App", "StreamingControl", new string[0]),
            ("App", "BloomControl", new string[0]), ("App", "TrickUsageSettings", new string[0]),
            ("App", "ControllerControl", new string[0]), ("App", "TrickModifierControl", new string[0]),
            ("App", "SupplyDropLoader", new string[0]), ("App", "TrickIndexLoader", new string[0]),
            ("Search", "InitiateSearch", new string[0]),
            ("Search", "LoadSceneOnConnectionSuccess", new[] { "m_sceneToLoad DriveScene" }),
        };

        static TextWriter s_out;
        static readonly Dictionary<Robot, Wire> s_wires = new Dictionary<Robot, Wire>();

        public static void Main()
        {
            Run(Console.In, Console.Out, Console.IsInputRedirected);
            EngineLoop.Quit();
        }

        // Starts the game, then runs the typed commands until `quit` or the end of the input.
        public static void Run(TextReader input, TextWriter output, bool echo = false)
        {
            s_out = output;
            RobotProvider.Instance.RobotChangedState += Report;
            try
            {
                StartGame();
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (echo) output.WriteLine("> " + line);
                    try
                    {
                        if (!Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
                    }
                    catch (Exception e)
                    {
                        output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
                    }
                }
            }
            finally
            {
                RobotProvider.Instance.RobotChangedState -= Report;
            }
        }

        static void StartGame()
        {
            SceneManager.LoadScene(FirstSceneName);
            EngineLoop.RunFrame(FrameSeconds);

            var missing = FirstScene.Select(e => e.component).Where(n => FindType(n) == null).Distinct().ToList();
            var objects = new Dictionary<string, GameObject>();
            foreach (var (obj, component, _) in FirstScene.Where(e => !missing.Contains(e.component)))
            {
                if (!objects.TryGetValue(obj, out var go))
                {
                    objects[obj] = go = new GameObject(obj);
                    go.SetActive(false);   // as a scene loads: every field is in place before Awake
                }
                go.AddComponent(FindType(component));
            }
            foreach (var (obj, component, fields) in FirstScene.Where(e => !missing.Contains(e.component)))
                foreach (var field in fields)
                {
                    try { Set(objects[obj], component, field.Split(' ')[0], field.Split(' ')[1]); }
                    catch (ArgumentException e) { s_out.WriteLine("player: " + e.Message); }
                }
            foreach (var go in objects.Values) go.SetActive(true);

            s_out.WriteLine("player: created " + (objects.Count == 0 ? "nothing" : string.Join("; ", objects.Select(o =>
                o.Key + " (" + string.Join(", ", o.Value.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name)) + ")"))));
            if (missing.Count > 0) s_out.WriteLine("player: not in the build: " + string.Join(", ", missing));
            if (missing.Contains("InitiateSearch"))
            {
                s_out.WriteLine("player: no search behaviour; starting discovery on RobotProvider.Instance");
                RobotProvider.Instance.StartDiscovery(DiscoveryProtocol.All);
            }
            EngineLoop.RunFor(StartSeconds, FrameSeconds);
            s_out.WriteLine("player: scene " + SceneManager.GetActiveScene().name + " at " + Time.time.ToString("0.00") + " s");
        }

        // One command; false ends the loop.
        static bool Execute(string[] a)
        {
            if (a.Length == 0) return true;
            switch (a[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Need(a, 2, "wait <seconds>");
                    EngineLoop.RunFor(Number(a[1]), FrameSeconds);
                    break;
                case "create":
                    Need(a, 3, "create <name> <Component> [<Component>...]");
                    var types = a.Skip(2).Select(n => FindType(n) ?? throw new ArgumentException("no component type " + n)).ToList();
                    var go = new GameObject(a[1]);
                    go.SetActive(false);
                    foreach (var t in types) go.AddComponent(t);
                    go.SetActive(true);
                    break;
                case "set":
                    Need(a, 5, "set <object> <Component> <field> <value>");
                    Set(Find(a[1]), a[2], a[3], string.Join(" ", a.Skip(4)));
                    break;
                case "click":
                    Need(a, 2, "click <object>");
                    UICamera.Click(Find(a[1]), 0, ScreenCentre);
                    break;
                case "press":
                    Need(a, 2, "press <object> [up]");
                    UICamera.Press(Find(a[1]), 0, ScreenCentre, a.Length < 3 || a[2] != "up");
                    break;
                case "drag":
                    Need(a, 4, "drag <object> <dx> <dy>");
                    UICamera.Drag(Find(a[1]), 0, new Vector2(Number(a[2]), Number(a[3])));
                    break;
                case "axis":
                    Need(a, 3, "axis <name> <value>");
                    Input.SetAxis(a[1], Number(a[2]));
                    break;
                case "tilt":
                    Need(a, 4, "tilt <x> <y> <z>");
                    Input.SetAcceleration(new Vector3(Number(a[1]), Number(a[2]), Number(a[3])));
                    break;
                case "show":
                    Show();
                    break;
                case "robot":
                    ShowRobot();
                    break;
                default:
                    throw new ArgumentException("unknown command '" + a[0] + "' (wait, create, set, click, press, drag, axis, tilt, show, robot, quit)");
            }
            return true;
        }

        // Touches start at the screen's centre; a drag moves the touch by its delta in pixels.
        static Vector2 ScreenCentre => new Vector2(Screen.width / 2f, Screen.height / 2f);

        static void Need(string[] a, int count, string usage)
        {
            if (a.Length < count) throw new ArgumentException("usage: " + usage);
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static void Show()
        {
            s_out.WriteLine("scene " + SceneManager.GetActiveScene().name + " at " + Time.time.ToString("0.00") + " s");
            foreach (var label in Object.FindObjectsOfType<UILabel>()) s_out.WriteLine("label " + label.name + ": \"" + label.text + "\"");
            foreach (var sprite in Object.FindObjectsOfType<UISprite>()) s_out.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
            foreach (var slider in Object.FindObjectsOfType<UISlider>()) s_out.WriteLine("slider " + slider.name + ": " + slider.value.ToString("0.00"));
            foreach (var audio in Object.FindObjectsOfType<AudioSource>())
            {
                if (audio.isPlaying && audio.clip != null) s_out.WriteLine("audio " + audio.name + ": " + audio.clip.name + (audio.loop ? " (loop)" : ""));
                if (audio.lastOneShot != null) s_out.WriteLine("audio " + audio.name + ": last one-shot " + audio.lastOneShot.name);
            }
        }

        static void ShowRobot()
        {
            var robots = RobotProvider.Instance.Robots;
            if (robots.Count == 0) s_out.WriteLine("robot: none");
            foreach (var robot in robots)
            {
                s_wires.TryGetValue(robot, out var wire);
                s_out.WriteLine("robot " + (robot.Name ?? robot.Identifier) + " " + robot.State
                    + (wire?.Led != null ? ", LED " + wire.Led : "")
                    + (wire?.Roll != null ? ", last roll " + wire.Roll : ""));
                var soul = robot.GetType().GetProperty("SoulControl")?.GetValue(robot);
                if (soul != null)
                    s_out.WriteLine("soul " + string.Join(", ", new[] { "CurrentLevel", "Experience", "Cores", "BoostRemaining" }
                        .Select(n => soul.GetType().GetProperty(n)).Where(p => p != null).Select(p => p.Name + " " + Read(p, soul))));
            }
        }

        static object Read(PropertyInfo property, object target)
        {
            try { return property.GetValue(target); }
            catch (TargetInvocationException) { return "unknown"; }   // a soul not read from the robot yet
        }

        // Prints the robot's state changes and puts a wire on its link to the device, to see the drive and LED commands.
        static void Report(Robot robot, RobotState previous, RobotState state)
        {
            s_out.WriteLine("robot " + (robot.Name ?? robot.Identifier) + ": " + state);
            if (s_wires.ContainsKey(robot)) return;
            var link = typeof(Robot).GetField("_nativeDeviceBridge", BindingFlags.Instance | BindingFlags.NonPublic);
            var wire = new Wire((INativeDeviceBridge)link.GetValue(robot));
            link.SetValue(robot, wire);
            s_wires[robot] = wire;
        }

        // Sets a serialized field or a property of a component of the object, the value converted to its type.
        static void Set(GameObject go, string componentName, string member, string value)
        {
            var type = FindType(componentName) ?? throw new ArgumentException("no component type " + componentName);
            object target = (object)go.GetComponent(type) ?? throw new ArgumentException(go.name + " has no " + componentName);
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var field = t.GetField(member, any);
                if (field != null) { field.SetValue(target, Value(value, field.FieldType)); return; }
                var property = t.GetProperty(member, any);
                if (property != null && property.CanWrite) { property.SetValue(target, Value(value, property.PropertyType)); return; }
            }
            throw new ArgumentException(componentName + " has no field or property " + member);
        }

        static object Value(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                var v = s.Split(',').Select(Number).Concat(new[] { 0f, 0f }).ToArray();
                return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (s == "null") return null;
                var go = Find(s);
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? throw new ArgumentException(s + " has no " + type.Name);
            }
            throw new ArgumentException("cannot set a " + type.Name + " from text");
        }

        // A scene object by name, the active one first.
        static GameObject Find(string name) =>
            Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault()
            ?? throw new ArgumentException("no object " + name);

        // A component type of the game, NGUI or the engine, by full or plain name.
        static Type FindType(string name) =>
            s_components.FirstOrDefault(t => t.FullName == name) ?? s_components.FirstOrDefault(t => t.Name == name);

        static readonly List<Type> s_components = new[] { typeof(Robot), typeof(UICamera), typeof(GameObject) }
            .SelectMany(a => a.Assembly.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();

        // The robot's link to its device, passed through: roll and LED commands on their way are noted and printed when they change.
        sealed class Wire : INativeDeviceBridge
        {
            readonly INativeDeviceBridge m_link;
            public string Roll, Led;

            public Wire(INativeDeviceBridge link) { m_link = link; }

            public void WriteToNativeDevice(byte[] data)
            {
                // A packet: FF, SOP2, device id, command id, sequence number, length, data..., checksum.
                if (data.Length >= 10 && data[2] == 0x02 && data[3] == 0x30)
                    Note(ref Roll, "heading " + (data[7] << 8 | data[8]) + " speed " + (data[6] / 255f).ToString("0.00"), "roll");
                else if (data.Length >= 9 && data[2] == 0x02 && data[3] == 0x20)
                    Note(ref Led, data[6] + "," + data[7] + "," + data[8], "LED");
                m_link.WriteToNativeDevice(data);
            }

            void Note(ref string last, string now, string what)
            {
                if (now != last) s_out.WriteLine("robot <- " + what + " " + now);
                last = now;
            }

            public void Connect() => m_link.Connect();
            public void Disconnect() => m_link.Disconnect();
            public string GetSerialNumber() => m_link.GetSerialNumber();
            public void SetMaintainBackgroundConnection(bool value) => m_link.SetMaintainBackgroundConnection(value);
            public void SetRemoteSignalStrengthUpdateInterval(double updateInterval) => m_link.SetRemoteSignalStrengthUpdateInterval(updateInterval);
        }
    }
}
