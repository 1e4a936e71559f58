// Stand-in for Unity's Application, Screen, Input, Camera, PlayerPrefs, Resources and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { English, SerboCroatian, Unknown }
    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static bool runInBackground;
        /// <summary>
        /// This always reports a Linux player, whatever the machine.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string dataPath => AppContext.BaseDirectory;
        public static int loadedLevel => Engine.sceneIndex;
        public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName switch
        {
            "en" => SystemLanguage.English,
            "sr" or "hr" or "bs" => SystemLanguage.SerboCroatian,
            _ => SystemLanguage.Unknown,
        };
        public static void LoadLevel(string name) => Engine.LoadScene(name);
        public static void LoadLevel(int index) => Engine.LoadScene(index);
        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// This only prints the link, where Unity would open it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout = -2; }

    public static class Input
    {
        /// <summary>Set by the host: the pointer in screen pixels, and the key down this frame.</summary>
        public static Vector3 mousePosition;
        public static KeyCode keyDown;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && keyDown == key;
    }

    /// <summary>An orthographic camera: half height 7.5 units on a 1280×720 screen.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen size is fixed here, while Unity's camera follows the real window.
        /// </summary>
        public const float width = 1280, height = 720, size = 7.5f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        float UnitsPerPixel => 2 * size / height;

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3(transform.position.x + (p.x - width / 2) * UnitsPerPixel, transform.position.y + (p.y - height / 2) * UnitsPerPixel, transform.position.z + p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) / UnitsPerPixel + width / 2, (p.y - transform.position.y) / UnitsPerPixel + height / 2, p.z - transform.position.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * width, p.y * height, p.z);
    }

    /// <summary>Ints, floats and strings in one plain-text file, "key type value" a line, written on
    /// each change; the file is named by PLAYERPREFS (default playerprefs.txt).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS") is string f && f != "" ? f : "playerprefs.txt";

        static Dictionary<string, object> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, object>();
            if (!System.IO.File.Exists(File)) return values;
            foreach (var line in System.IO.File.ReadAllLines(File))
            {
                var parts = line.Split(' ', 3);
                if (parts.Length < 3) continue;
                if (parts[1] == "int" && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[parts[0]] = i;
                else if (parts[1] == "float" && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) values[parts[0]] = f;
                else if (parts[1] == "string") values[parts[0]] = parts[2];
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            // The whole file is rewritten on every set, while Unity writes player prefs only on
            // Save or on quit.
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + " " + (p.Value switch
            {
                int i => "int " + i.ToString(CultureInfo.InvariantCulture),
                float f => "float " + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "string " + p.Value,
            })));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values().TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        /// <summary>
        /// Newlines in a string become spaces so that each entry stays on one line, while Unity
        /// keeps them.
        /// </summary>
        public static void SetString(string key, string value) => Set(key, (value ?? "").Replace('\n', ' '));
        /// <summary>Forgets every key and reads the file again when next asked (for a fresh start).</summary>
        public static void Reload() => values = null;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Prefabs and art the host registered by name; else a file Resources/NAME.* beside the
    /// program becomes a TextAsset; else null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var asset)) return type.IsInstanceOfType(asset) ? asset : null;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
            // A file can only load as a TextAsset, so asking for a texture or any other type gives
            // null.
            if (file == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
        }

        public static T[] LoadAll<T>(string path) where T : Object =>
            registered.Where(p => p.Key.StartsWith(path) && p.Value is T).Select(p => (T)p.Value).ToArray();
    }

    /// <summary>There is no network here: a request ends at once with an error.</summary>
    public class WWW : IDisposable
    {
        public readonly string url;
        public WWW(string url) { this.url = url; }
        public bool isDone => true;
        /// <summary>
        /// Every request reports this error with empty text and never downloads anything.
        /// </summary>
        public string error => "no network: " + url;
        public string text => "";
        public Texture2D texture => new Texture2D(1, 1);
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only named by the scripts' using lines; they load scenes through Application.</summary>
    public static class SceneManager { }
}
