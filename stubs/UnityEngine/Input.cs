// Stand-in for the Unity engine: Input. It holds what the player and tests set through the Set* calls below
// (axes, buttons, keys, tilt, gyro, joystick names). A press or release set between frames counts as
// "Down"/"Up" during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these few key codes exist in this stub, whereas Unity's KeyCode enumerates many more
    /// keys and buttons.
    /// </summary>
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Input
    {
        class Switch { public bool held; public int downFrame = -1, upFrame = -1; }

        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, Switch> s_buttons = new Dictionary<string, Switch>();
        static readonly Dictionary<KeyCode, Switch> s_keys = new Dictionary<KeyCode, Switch>();
        static string[] s_joysticks = new string[0];

        public static Vector3 acceleration { get; private set; } = Vector3.zero;
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static string[] GetJoystickNames() => (string[])s_joysticks.Clone();

        /// <summary>
        /// An axis name never set gives 0 here, and a set value is returned at once. Unity throws
        /// an ArgumentException for an axis not set up in the Input Manager and smooths
        /// keyboard-driven axes over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// An unknown button name gives false here, whereas Unity throws an ArgumentException for a
        /// button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => s_buttons.TryGetValue(buttonName, out var s) && s.held;
        public static bool GetButtonDown(string buttonName) => s_buttons.TryGetValue(buttonName, out var s) && s.downFrame == Time.frameCount;
        public static bool GetButtonUp(string buttonName) => s_buttons.TryGetValue(buttonName, out var s) && s.upFrame == Time.frameCount;
        public static bool GetKeyDown(KeyCode key) => s_keys.TryGetValue(key, out var s) && s.downFrame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => s_keys.TryGetValue(key, out var s) && s.upFrame == Time.frameCount;

        // ---- set by the player and tests
        public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;
        public static void SetButton(string buttonName, bool pressed) => Press(s_buttons, buttonName, pressed);
        public static void SetKey(KeyCode key, bool pressed) => Press(s_keys, key, pressed);
        public static void SetAcceleration(Vector3 value) => acceleration = value;
        public static void SetGyroAttitude(Quaternion attitude) => gyro.attitude = attitude;
        public static void SetJoystickNames(params string[] names) => s_joysticks = (string[])names.Clone();

        static void Press<T>(Dictionary<T, Switch> into, T name, bool pressed)
        {
            if (!into.TryGetValue(name, out var s)) into[name] = s = new Switch();
            if (s.held == pressed) return;
            s.held = pressed;
            if (pressed) s.downFrame = Time.frameCount + 1; else s.upFrame = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            s_axes.Clear(); s_buttons.Clear(); s_keys.Clear();
            s_joysticks = new string[0];
            acceleration = Vector3.zero;
            gyro = new Gyroscope();
        }
    }
}
