// Stand-in for the Unity engine: PlayerPrefs, kept in <data folder>/PlayerPrefs.json (see Application) and written on each change,
// so they outlive the program as on a phone. A key holds one value of one kind (int, float or string).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly object s_lock = new object();
        static Store s_store;
        static string s_file;
        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        static string File_ => Path.Combine(Application.DataFolder, "PlayerPrefs.json");

        static Store Prefs
        {
            get
            {
                if (s_store == null || s_file != File_)
                {
                    s_file = File_;
                    s_store = File.Exists(s_file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_file), s_json) : new Store();
                }
                return s_store;
            }
        }

        static void Set<T>(string key, T value, Func<Store, Dictionary<string, T>> into)
        {
            lock (s_lock)
            {
                var p = Prefs;
                p.ints.Remove(key); p.floats.Remove(key); p.strings.Remove(key);
                into(p)[key] = value;
                Save();
            }
        }

        static T Get<T>(string key, T defaultValue, Func<Store, Dictionary<string, T>> from)
        {
            lock (s_lock) return from(Prefs).TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) => Set(key, value, s => s.ints);
        public static void SetFloat(string key, float value) => Set(key, value, s => s.floats);
        public static void SetString(string key, string value) => Set(key, value, s => s.strings);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue, s => s.ints);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue, s => s.floats);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue, s => s.strings);

        public static bool HasKey(string key)
        {
            lock (s_lock) { var p = Prefs; return p.ints.ContainsKey(key) || p.floats.ContainsKey(key) || p.strings.ContainsKey(key); }
        }

        public static void DeleteAll()
        {
            lock (s_lock) { s_file = File_; s_store = new Store(); Save(); }
        }

        public static void Save()
        {
            lock (s_lock)
            {
                var p = Prefs;
                Directory.CreateDirectory(Path.GetDirectoryName(s_file));
                File.WriteAllText(s_file, JsonSerializer.Serialize(p, s_json));
            }
        }
    }
}
