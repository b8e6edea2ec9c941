using Type = System.Type;
using System.Reflection;
using System.Linq;
using RennoVex;
using UnityEngine;
using Xunit;

// The engine stand-in and the SDK keep static state (singletons, the frame clock), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the engine's frames and brings up the SDK's mock robot, as the game's connection scene does.</summary>
    static class World
    {
        /// <summary>
        /// The game's servers are not here: UNITY_WWW_HOST points its requests at a closed port of this machine, so each
        /// fails at once, as with no network, instead of waiting on a name lookup that may take seconds.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void NoServers() => System.Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "http://127.0.0.1:1");

        public static Robot ConnectMockRobot()
        {
            DropRobots();
            var provider = RobotProvider.Instance;
            Assert.True(provider.StartDiscovery(DiscoveryProtocol.All));
            RunUntil(() => provider.ConnectedRobots.Any(r => r.IsOnline));
            EngineLoop.RunFor(0.1f); // replies to what the robot sends on coming online
            return provider.ConnectedRobots.Single(r => r.IsOnline);
        }

        /// <summary>
        /// The game's first scene as the player builds it (the app object with its controls, and the search), on a
        /// provider with no robot connected. Any app object left from before is taken away first.
        /// </summary>
        public static SpheroApp BuildApp()
        {
            var old = GameObject.Find("App");
            if (old != null) Object.Destroy(old);
            DropRobots();
            Start.Player.CreateFirstScene(new System.IO.StringWriter());
            return GameObject.Find("App").GetComponent<SpheroApp>();
        }

        /// <summary>Sets a serialized field (its own or a base class's), as the editor does.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>A screen element as a scene holds it: its serialized fields in place before Awake.</summary>
        public static T Make<T>(string name, params (string field, object value)[] fields) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            foreach (var (field, value) in fields) SetField(component, field, value);
            go.SetActive(true);
            return component;
        }

        // A scene object as a scene load makes it: every serialized field in place before Awake.
        public static GameObject Scene(string name, params (Type type, string field, object value)[] parts)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            foreach (var (type, field, value) in parts)
            {
                var c = go.GetComponent(type) ?? go.AddComponent(type);
                if (field != null) SetField(c, field, value);
            }
            go.SetActive(true);
            return go;
        }

        /// <summary>The game as the player starts it, run until its robot is online.</summary>
        public static SpheroApp StartGame(bool clearPlayerPrefs = true)
        {
            EngineLoop.Reset(clearPlayerPrefs);
            DropRobots();
            Start.Player.Run(new System.IO.StringReader(""), new System.IO.StringWriter());
            RunUntil(() => SpheroApp.Instance.Sphero != null && SpheroApp.Instance.Sphero.IsOnline);
            Assert.True(SpheroApp.Instance.Sphero.IsOnline);
            return SpheroApp.Instance;
        }

        /// <summary>
        /// Disconnects every robot and stops discovery, so the next start finds a new mock robot. After EngineLoop.Reset
        /// the bridge pump is gone; asking for it again brings it back in control.
        /// </summary>
        public static void DropRobots()
        {
            _ = RennoVex.Internal.SytavanBridgeBehaviour.Instance;
            RobotProvider.Instance.DisconnectRobots();
            EngineLoop.RunFor(0.1f);
            RobotProvider.Instance.StopDiscovery(DiscoveryProtocol.All);
        }

        /// <summary>Runs frames until the condition holds; a web request (the soul's cloud copy) finishes in real time.</summary>
        public static void RunUntil(System.Func<bool> condition, float seconds = 10f)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while(!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.RunFrame(1f / 60f);
                System.Threading.Thread.Sleep(1);
            }
        }
    }
}
