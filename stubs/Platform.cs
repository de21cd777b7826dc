// Stand-in for Unity's device and app services: Application, Screen, Handheld, Debug, Time, Input,
// PlayerPrefs (kept in a file in the working folder), Resources and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public enum KeyCode { D, Space, Escape }

    public static class Application
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string bundleIdentifier = "com.example.runner";
        public static event Action quitting;

        /// <summary>
        /// From the process's culture.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                // Any culture other than Chinese or English gives Unknown, while Unity reports
                // many more languages.
                return culture.StartsWith("zh") ? SystemLanguage.Chinese : culture.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Only the quitting event is raised and the process keeps running; Unity's Quit ends the
        /// player.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable numbers; in Unity they are read-only and come from the
        /// device's screen.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("Vibrate"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message); }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 here, so after 50 frames time is 1. In Unity deltaTime
        /// varies from frame to frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return Engine.frameCount * deltaTime; } }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// The host holds a key down; GetKeyDown sees it in the next frame.
        /// </summary>
        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void Release(KeyCode key) { held.Remove(key); }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static readonly Dictionary<string, string> values = File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue)
        {
            // Ints are stored as strings, so GetInt parses a value set by SetString and throws
            // FormatException if it is not a number. Unity keeps the types apart and returns the
            // default.
            return values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Each change is written to the file at once, whereas Unity holds changes in memory
            // until PlayerPrefs.Save or quit.
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save() { File.WriteAllText(FileName, JsonSerializer.Serialize(values)); }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> registered = new List<(string, Object)>();

        /// <summary>
        /// The host registers its prefabs and clips under a path.
        /// </summary>
        public static void Register(string path, Object asset) { registered.Add((path, asset)); }

        /// <summary>
        /// Reads Resources/path.txt beside the program; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only text files load, so any T other than TextAsset or Object gives null; Unity
            // loads every asset type.
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registered.FindAll(r => r.asset is T && r.path == path).ConvertAll(r => (T)r.asset).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string pending, active;

        /// <summary>
        /// The host's builder for each scene name.
        /// </summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// The scene loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static void LoadSceneAsync(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }
    }
}
