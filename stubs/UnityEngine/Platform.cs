// Stand-in for the Unity engine: time, input, the device, the log, saved preferences and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { C, P, T, Space }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Set by the host: what the device's accelerometer reads.</summary>
        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>For the host: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public static class SystemInfo
    {
        public static bool supportsAccelerometer;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Every object goes, those kept across loads too.</summary>
        public static void Quit() => Engine.DestroyAll(true);
    }

    public static class Handheld
    {
        /// <summary>There is no device to shake.</summary>
        public static void Vibrate() { }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: the file is a blank placeholder.</summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new byte[0]);
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine("Log: " + message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Kept in the file that FilePath names, one preference a line.</summary>
    public static class PlayerPrefs
    {
        static string path = "playerprefs.prefs";
        static Dictionary<string, object> values;

        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
                            values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change rewrites the whole file at once, where Unity keeps changes in memory
            // until Save or quitting.
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllLines(path, new string[0]);
        }
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The delay is not stored, unlike Unity, whose coroutines resume after that many scaled
        /// seconds.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class Header : Attribute { public Header(string header) { } }
    public class Space : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
