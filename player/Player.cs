// The start: plays the Unity player's part and no more. It makes the objects the game's first scene holds, runs frames
// at 60 a second of game time and takes typed host commands, one a line.
// Game time moves only in `wait` and in one start-up run, at most StartSeconds, until the game has loaded its next
// scene; both keep step with the clock, as on a phone (the robot's connection waits on a web request for its soul).
// Game types are found by name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using RennoVex;
using RennoVex.Internal;
using RennoVex.Internal.Mock;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Start
{
    public static class Player
    {
        const float FrameSeconds = 1f / 60f;
        const float StartSeconds = 10f;
        const string FirstSceneName = "ConnectionScene";

        // The first scene as the editor holds it: object, component (by type name), and its serialized fields as
        // "field value" (a value naming an object refers to that object, or to its component of the field's type).
        static readonly (string obj, string component, string[] fields)[] FirstScene =
        {
            ("App", "SpheroApp", new[] { "m_connectionControl App", "m_driveControl App", "m_levelControl App",
                "m_consumableControl App", "m_pushControl App", "m_settingsControl App", "m_statusControl App",
                "m_analyticsControl App", "m_inAppPurchaseControl App", "m_coreReactorControl App", "m_streamingControl App",
                "m_bloomControl App", "m_trickUsageSettings App", "m_controllerControl App", "m_trickModifierControl App",
                "m_supplyDropLoader App", "m_l1Logger App" }),
            ("App", "ConnectionControl", new[] { "m_disconnectScene " + FirstSceneName }),
            ("App", "DriveControl", new[] { "m_settingsControl App" }), ("App", "LevelControl", new string[0]),
            ("App", "ConsumableControl", new string[0]), ("App", "PushControl", new string[0]),
            ("App", "SettingsControl", new string[0]), ("App", "StatusControl", new string[0]),
            ("App", "AnalyticsControl", new string[0]), ("App", "InAppPurchaseControl", new string[0]),
            ("App", "CoreReactorControl", new string[0]), ("App", "StreamingControl", new string[0]),
            ("App", "BloomControl", new string[0]), ("App", "TrickUsageSettings", new string[0]),
            ("App", "ControllerControl", new string[0]), ("App", "TrickModifierControl", new string[0]),
            ("App", "SupplyDropLoader", new string[0]), ("App", "TrickIndexLoader", new string[0]),
            ("App", "L1SpheroVerseLogger", new string[0]),
            ("Search", "InitiateSearch", new string[0]),
            ("Search", "LoadSceneOnConnectionSuccess", new[] { "m_sceneToLoad DriveScene" }),
        };

        static TextWriter s_out;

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
            var objects = CreateFirstScene(s_out);
            s_out.WriteLine("player: created " + string.Join("; ", objects.Select(o =>
                o.name + " (" + string.Join(", ", o.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name)) + ")")));
            var clock = Stopwatch.StartNew();
            for (int frame = 1; frame * FrameSeconds <= StartSeconds; frame++)
            {
                EngineLoop.RunFrame(FrameSeconds);
                if (SceneManager.GetActiveScene().name != FirstSceneName) break;
                var due = TimeSpan.FromSeconds(frame * FrameSeconds) - clock.Elapsed;
                if (due > TimeSpan.Zero) Thread.Sleep(due);
            }
            s_out.WriteLine("player: scene " + SceneManager.GetActiveScene().name + " at " + Time.time.ToString("0.00") + " s");
        }

        // Created objects wake (Awake, OnEnable) at the first command that is not a create or a set, as a scene's
        // objects do once all their fields are in place.
        static readonly List<GameObject> s_asleep = new List<GameObject>();

        static void Wake()
        {
            EngineLoop.Activate(s_asleep.Where(go => go != null));
            s_asleep.Clear();
        }

        // The first scene's objects, woken once every field is in place, as a scene loads (tests build the app so too).
        public static List<GameObject> CreateFirstScene(TextWriter output)
        {
            var objects = new Dictionary<string, GameObject>();
            foreach (var (obj, component, _) in FirstScene)
            {
                if (!objects.TryGetValue(obj, out var go))
                {
                    objects[obj] = go = new GameObject(obj);
                    go.SetActive(false);
                }
                go.AddComponent(FindType(component));
            }
            foreach (var (obj, component, fields) in FirstScene)
                foreach (var field in fields)
                {
                    try { Set(objects[obj], component, field.Split(' ')[0], field.Split(' ')[1]); }
                    catch (ArgumentException e) { output.WriteLine("player: " + e.Message); }
                }
            foreach (var go in objects.Values) go.SetActive(true);
            return objects.Values.ToList();
        }

        // One command; false ends the loop.
        static bool Execute(string[] a)
        {
            if (a.Length == 0) return true;
            if (a[0] != "create" && a[0] != "set") Wake();
            switch (a[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Need(a, 2, "wait <seconds>");
                    Wait(Number(a[1]));
                    break;
                case "create":
                    Need(a, 3, "create <name> <Component> [<Component>...]");
                    var types = a.Skip(2).Select(n => FindType(n) ?? throw new ArgumentException("no component type " + n)).ToList();
                    var go = new GameObject(a[1]);
                    go.SetActive(false);
                    foreach (var t in types) go.AddComponent(t);
                    s_asleep.Add(go);
                    break;
                case "set":
                    Need(a, 5, "set <object> <Component> <field> <value>");
                    var target = Find(a[1]);
                    if (a[2] == "GameObject" && a[3] == "active") s_asleep.Remove(target);
                    Set(target, a[2], a[3], string.Join(" ", a.Skip(4)));
                    break;
                case "click":
                    Need(a, 2, "click <object>");
                    // A button of the native alert on screen (title, message, then its buttons) answers it.
                    if (EtceteraAndroid.currentAlert != null && EtceteraAndroid.currentAlert.Skip(2).Contains(a[1])) EtceteraAndroidManager.alertButtonClicked(a[1]);
                    else UICamera.Click(Find(a[1]), FreeFinger(), ScreenCentre);
                    break;
                case "press":
                    Need(a, 2, "press <object> [up]");
                    var pressed = Find(a[1]);
                    var finger = Finger(pressed);   // a release lifts the finger where the drags left it
                    if (Down(a)) s_fingers[pressed] = finger = (finger.id, ScreenCentre);
                    else s_fingers.Remove(pressed);
                    UICamera.Press(pressed, finger.id, finger.pos, Down(a));
                    break;
                case "drag":
                    Need(a, 4, "drag <object> <dx> <dy>");
                    var dragged = Find(a[1]);
                    var delta = new Vector2(Number(a[2]), Number(a[3]));
                    var held = Finger(dragged);
                    s_fingers[dragged] = held = (held.id, held.pos + delta);
                    UICamera.Drag(dragged, held.id, delta);
                    break;
                case "axis":   // a gamepad's stick or button: the gamepad counts as connected from then on
                    Need(a, 3, "axis <name> <value>");
                    Input.SetAxis(a[1], Number(a[2]));
                    Input.SetJoystickNames("Gamepad");
                    break;
                case "button":
                    Need(a, 2, "button <name> [up]");
                    Input.SetButton(a[1], Down(a));
                    Input.SetJoystickNames("Gamepad");
                    break;
                case "key":
                    Need(a, 2, "key <KeyCode> [up]");
                    Input.SetKey((KeyCode)Value(a[1], typeof(KeyCode)), Down(a));
                    break;
                case "gyro":
                    Need(a, 4, "gyro <x> <y> <z>");
                    Input.SetGyroAttitude(Quaternion.Euler(Number(a[1]), Number(a[2]), Number(a[3])));
                    break;
                case "tilt":
                    Need(a, 4, "tilt <x> <y> <z>");
                    Input.SetAcceleration(new Vector3(Number(a[1]), Number(a[2]), Number(a[3])));
                    break;
                case "shake":
                    Need(a, 2, "shake <g>");
                    Ball().Shake(Number(a[1]));
                    break;
                case "bump":
                    Ball().Bump();
                    break;
                case "lose":
                    Ball().LoseLink();
                    break;
                case "type":
                    Need(a, 3, "type <object> <text>");
                    var input = Find(a[1]).GetComponent<UIInput>() ?? throw new ArgumentException(a[1] + " has no UIInput");
                    input.Insert(string.Join(" ", a.Skip(2)));
                    input.Submit();
                    break;
                case "call":
                    Need(a, 4, "call <object>|- <Component> <method> [<arg>...]");
                    Call(a[1], a[2], a[3], a.Skip(4).ToArray());
                    break;
                case "show":
                    Show();
                    break;
                case "robot":
                    ShowRobot();
                    break;
                default:
                    throw new ArgumentException("unknown command '" + a[0] + "' (wait, create, set, click, press, drag, type, call, axis, button, key, tilt, gyro, shake, bump, lose, show, robot, quit)");
            }
            return true;
        }

        // Frames at 60 a second, in step with the clock as on a phone: web requests and the SDK's wall-clock timing (XP
        // while driving) take their real time.
        static void Wait(float seconds)
        {
            var clock = Stopwatch.StartNew();
            for (float done = 0; seconds - done > 1e-6f; done += FrameSeconds)
            {
                EngineLoop.RunFrame(Math.Min(seconds - done, FrameSeconds));
                var due = TimeSpan.FromSeconds(done + FrameSeconds) - clock.Elapsed;
                if (due > TimeSpan.Zero) Thread.Sleep(due);
            }
        }

        // Each object a finger holds, with the finger's touch id and where it is. A press puts a free finger down at the
        // screen's centre, a drag moves it by its delta in pixels, and it stays on its object until lifted; a click is a
        // tap of a free finger.
        static readonly Dictionary<GameObject, (int id, Vector2 pos)> s_fingers = new Dictionary<GameObject, (int, Vector2)>();
        static (int id, Vector2 pos) Finger(GameObject go) => s_fingers.TryGetValue(go, out var f) ? f : (FreeFinger(), ScreenCentre);
        static int FreeFinger() => Enumerable.Range(0, s_fingers.Count + 1).First(id => s_fingers.Values.All(f => f.id != id));
        static bool Down(string[] a) => a.Length < 3 || a[2] != "up";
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
            foreach (var movie in Object.FindObjectsOfType<MMT.MobileMovieTexture>())
                s_out.WriteLine("movie " + movie.name + ": " + (movie.IsPlaying ? "playing" : "stopped") + " at " + movie.ElapsedTime.ToString("0.00") + " s");
            if (EtceteraAndroid.currentAlert != null) s_out.WriteLine("alert: " + string.Join(" | ", EtceteraAndroid.currentAlert));
            if (EtceteraAndroid.inlineWebViewUrl != null) s_out.WriteLine("web view: " + EtceteraAndroid.inlineWebViewUrl);
            if (Application.lastOpenedURL != null) s_out.WriteLine("browser: " + Application.lastOpenedURL);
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
                var ball = MockNativeRobot.WithIdentifier(robot.Identifier);
                s_out.WriteLine("robot " + (robot.Name ?? robot.Identifier) + " " + robot.State + (ball == null ? "" :
                    ", heading " + ball.Heading + " speed " + (ball.Speed / 255f).ToString("0.00")
                    + (ball.LedColor != null ? ", LED " + string.Join(",", ball.LedColor.Take(3)) : "")
                    + (ball.SavedMacro != null ? ", macro of " + ball.SavedMacro.Length + " bytes" : "")
                    + (ball.OrbBasicProgram.Count > 0 ? ", OrbBasic program of " + ball.OrbBasicProgram.Count + " bytes" : "")));
                var soul = robot.GetType().GetProperty("SoulControl")?.GetValue(robot);
                if (soul == null) continue;
                s_out.WriteLine("soul " + string.Join(", ", new[] { "CurrentLevel", "Experience", "Cores", "BoostRemaining" }
                    .Select(n => soul.GetType().GetProperty(n)).Where(p => p != null).Select(p => p.Name + " " + Read(p, soul))));
                // The soul's four flag banks in binary, bit 0 last (a bought or gifted trick's bit is set).
                s_out.WriteLine("flag banks " + string.Join(" ", new[] { 1, 2, 3, 4 }
                    .Select(i => soul.GetType().GetProperty("SuperSecretFlagsBank" + i)).Where(p => p != null)
                    .Select(p => Read(p, soul) is ulong bank ? Convert.ToString((long)bank, 2) : "unknown")));
            }
        }

        static object Read(PropertyInfo property, object target)
        {
            try { return property.GetValue(target); }
            catch (TargetInvocationException) { return "unknown"; }   // a soul not read from the robot yet
        }

        // Prints the robot's state changes.
        static void Report(Robot robot, RobotState previous, RobotState state) =>
            s_out.WriteLine("robot " + (robot.Name ?? robot.Identifier) + ": " + state);

        // The mock robot that is the connected ball, for what a person does to it.
        static MockNativeRobot Ball() =>
            RobotProvider.Instance.ConnectedRobots.Select(r => MockNativeRobot.WithIdentifier(r.Identifier)).FirstOrDefault(b => b != null)
            ?? throw new ArgumentException("no robot connected");

        // Sets a serialized field or a property of a component of the object (or of the GameObject itself), the value
        // converted to its type. A path "a.b" sets field b of the [Serializable] class in field a.
        static void Set(GameObject go, string componentName, string path, string value)
        {
            var type = componentName == nameof(GameObject) ? typeof(GameObject) : FindType(componentName) ?? throw new ArgumentException("no component type " + componentName);
            object target = type == typeof(GameObject) ? go : (object)go.GetComponent(type) ?? throw new ArgumentException(go.name + " has no " + componentName);
            var members = path.Split('.');
            for (int i = 0; i < members.Length; i++)
            {
                var member = Member(target, members[i]) ?? throw new ArgumentException(target.GetType().Name + " has no field or property " + members[i]);
                if (i < members.Length - 1) target = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
                else if (member is FieldInfo field) field.SetValue(target, Value(value, field.FieldType));
                else ((PropertyInfo)member).SetValue(target, Value(value, ((PropertyInfo)member).PropertyType));
            }
        }

        static MemberInfo Member(object target, string name)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetField(name, any) is FieldInfo field) return field;
                if (t.GetProperty(name, any) is PropertyInfo property && property.CanWrite) return property;
            }
            return null;
        }

        // Calls a method of a component of the object, or a static one with "-" for the object, as a scene's event or
        // another script would; each argument is converted to its parameter's type.
        static void Call(string obj, string componentName, string method, string[] args)
        {
            var type = FindType(componentName) ?? throw new ArgumentException("no component type " + componentName);
            object target = obj == "-" ? null : (object)Find(obj).GetComponent(type) ?? throw new ArgumentException(obj + " has no " + componentName);
            var call = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.IsStatic == (target == null) && m.GetParameters().Length == args.Length)
                ?? throw new ArgumentException(componentName + " has no " + (target == null ? "static " : "") + "method " + method + " of " + args.Length + " arguments");
            call.Invoke(target, call.GetParameters().Select((p, i) => Value(args[i], p.ParameterType)).ToArray());
        }

        static object Value(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive) return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var items = s.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(item => Value(item, element)).ToArray();
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                var v = s.Split(',').Select(Number).Concat(new[] { 0f, 0f }).ToArray();
                return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (s == "null") return null;
                // An asset (a clip, a texture ...) is named by its Resources path; a missing one is a blank placeholder.
                if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Resources.Load(s, type);
                var go = Find(s);
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? throw new ArgumentException(s + " has no " + type.Name);
            }
            throw new ArgumentException("cannot set a " + type.Name + " from text");
        }

        // A scene object by name, the active one first; else the button an active label with that text sits on.
        static GameObject Find(string name) =>
            GameObject.Find(name)   // an active scene object, before any inactive one or a loaded prefab of that name
            ?? Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault()
            ?? Object.FindObjectsOfType<UILabel>().Where(l => l.text == name).Select(l => Touchable(l.transform) ?? l.gameObject).FirstOrDefault()
            ?? throw new ArgumentException("no object " + name);

        // The label's own object or the nearest one above it with a collider, as a touch finds its button.
        static GameObject Touchable(Transform t) => t == null ? null : t.GetComponent<Collider>() != null ? t.gameObject : Touchable(t.parent);

        // A component type of the game, NGUI or the engine, by full or plain name.
        static Type FindType(string name) =>
            s_components.FirstOrDefault(t => t.FullName == name) ?? s_components.FirstOrDefault(t => t.Name == name);

        static readonly List<Type> s_components = new[] { typeof(Robot), typeof(UICamera), typeof(GameObject), typeof(MMT.MobileMovieTexture) }
            .SelectMany(a => a.Assembly.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
    }
}
