// Stand-in for the Unity engine: Application, platform and device facts (Screen, SystemInfo, Handheld), Debug, Profiler.
//
// Data folder: the environment variable UNITY_DATA_PATH if set, else "UnityData" beside the running program. Under it:
//   persistentDataPath = <data>/persistent, temporaryCachePath = <data>/cache,
//   streamingAssetsPath = <data>/Assets/StreamingAssets; PlayerPrefs are kept in <data>/PlayerPrefs.json.
// The variable is read on each use, so a test can point it at a folder of its own.
// The player is the editor: isEditor is true and platform is OSXEditor on macOS, else WindowsEditor.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, WP8Player, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
        Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        internal static string DataFolder
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "UnityData") : env;
            }
        }

        static string Folder(params string[] parts)
        {
            var path = Path.Combine(DataFolder, Path.Combine(parts));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath => Folder("persistent");
        public static string temporaryCachePath => Folder("cache");
        public static string streamingAssetsPath => Folder("Assets", "StreamingAssets");

        public static bool isEditor => true;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXEditor : RuntimePlatform.WindowsEditor;

        // From the machine's culture; tests and the player may set it.
        public static SystemLanguage systemLanguage { get; set; } = FromCulture(CultureInfo.CurrentUICulture);
        static SystemLanguage FromCulture(CultureInfo c) =>
            Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.English;

        // Opening a page is shown on standard output and kept (the last one) for the host; there is no browser here.
        public static string lastOpenedURL { get; private set; }
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("[OpenURL] " + url);
        }

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static void LoadLevelAdditive(string name) => SceneManager.LoadScene(name, LoadSceneMode.Additive);
    }

    public enum ScreenOrientation { Unknown, LandscapeLeft, LandscapeRight }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // A landscape phone screen; the player and tests may change it.
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 320f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Editor";
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogException(Exception exception) => Console.WriteLine("[Exception] " + exception);
    }

    // Java is not here: as in the editor, using it throws.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("AndroidJavaObject: no Java VM outside Android (" + className + ")");
        public T Call<T>(string methodName, params object[] args) => default;
        public void Call(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default;
        public T Get<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        // Nothing native is allocated here, so no object takes engine memory.
        public static long GetRuntimeMemorySize(Object o) => 0;
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
