// Stand-in for the Unity engine: the frame clock the player and tests drive, Time, and scene loading.
//
//   UnityEngine.EngineLoop.RunFrame(float seconds)   runs one frame of that much game time, in Unity's order:
//       time advances (Time.time/deltaTime/frameCount/realtimeSinceStartup); a scene load asked for in an earlier frame
//       happens; Start for new components; FixedUpdate per fixed step; Update; coroutines; LateUpdate;
//       WaitForEndOfFrame coroutines; due Destroys.
//   EngineLoop.RunFor(float seconds, float frameSeconds = 1/60f)   runs frames until that much game time has passed.
//   EngineLoop.Activate(objects)   activates objects that come in together, as a scene's do: all are active before the
//       first one wakes, so what one's Awake or OnEnable sets active or inactive holds.
//   EngineLoop.SetApplicationPaused(bool)   sends OnApplicationPause.
//   EngineLoop.Quit()   sends OnApplicationQuit, then destroys every object.
//   EngineLoop.Reset(bool clearPlayerPrefs = false, string sceneName = "Main")   for tests: destroys every object (OnDisable/
//       OnDestroy run), stops coroutines, sets time to zero, clears Input and the Resources cache, names the
//       active scene, and optionally deletes all PlayerPrefs.
// Nothing runs on a thread of its own: objects live and change only inside these calls and the game's own calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static void RunFrame(float seconds) => Engine.RunFrame(seconds);

        public static void RunFor(float seconds, float frameSeconds = 1f / 60f)
        {
            while (seconds > 1e-6f)
            {
                float step = Math.Min(seconds, frameSeconds);
                Engine.RunFrame(step);
                seconds -= step;
            }
        }

        public static void Activate(IEnumerable<GameObject> objects)
        {
            var all = new List<GameObject>(objects);
            foreach (var go in all) go.m_activeSelf = true;
            foreach (var go in all) Engine.Refresh(go);
        }

        public static void SetApplicationPaused(bool paused) => Engine.SendToAll("OnApplicationPause", paused);

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
            Engine.DestroyAll(go => true);
        }

        public static void Reset(bool clearPlayerPrefs = false, string sceneName = "Main")
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Clear();
            SceneManager.Reset(sceneName);
            if (clearPlayerPrefs) PlayerPrefs.DeleteAll();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    // A load happens at the start of the next frame: for Single, every scene object not kept by DontDestroyOnLoad is destroyed
    // and the scene becomes the active one; then sceneLoaded fires and OnLevelWasLoaded(buildIndex) is sent.
    // Scenes hold no objects of their own: a loaded scene is empty but for what the player adds (e.g. from sceneLoaded).
    // Build indexes are given in the order scenes are first named, the first scene being 0.
    public static class SceneManager
    {
        static readonly List<string> s_names = new List<string>();
        static readonly List<(string name, LoadSceneMode mode)> s_pending = new List<(string, LoadSceneMode)>();
        static Scene s_active = Named("Main");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => s_pending.Add((sceneName, mode));

        static Scene Named(string name)
        {
            if (!s_names.Contains(name)) s_names.Add(name);
            return new Scene(name, s_names.IndexOf(name));
        }

        internal static void LoadPending()
        {
            var loads = s_pending.ToArray();
            s_pending.Clear();
            foreach (var (name, mode) in loads)
            {
                var scene = Named(name);
                if (mode == LoadSceneMode.Single)
                {
                    Engine.DestroyAll(go => !go.m_keepOnLoad && !go.m_isAsset);
                    s_active = scene;
                }
                sceneLoaded?.Invoke(scene, mode);
                Engine.SendToAll("OnLevelWasLoaded", scene.buildIndex);
            }
        }

        internal static void Reset(string sceneName)
        {
            s_pending.Clear();
            s_names.Clear();
            sceneLoaded = null;
            s_active = Named(sceneName);
        }
    }
}
