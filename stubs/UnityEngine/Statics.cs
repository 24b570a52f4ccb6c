// Stand-in for Unity's UnityEngine static services (the host engine is not rebuilt): time, input,
// screen, application, logging, PlayerPrefs, JsonUtility and Resources, run headless.
// Settings: GAME_DATA_PATH (persistentDataPath, default ./gamedata), GAME_LANGUAGE (systemLanguage,
// default English).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        private static bool mouseUp;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Only button 0 can ever report a release in this stub; Unity also tracks the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>The host releases the pointer; GetMouseButtonUp(0) is true for the next frame.</summary>
        public static void ReleaseMouse() { mouseUp = true; }
        internal static void EndFrame() { mouseUp = false; }
        internal static void Clear() { mouseUp = false; mousePosition = Vector3.zero; multiTouchEnabled = true; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in portrait, unlike Unity, which reports the current display or window
        /// in pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public enum SystemLanguage { English, Japanese, French, German, Spanish, Italian, Korean, Chinese, Portuguese, Russian, Unknown }

    public static class Application
    {
        internal static string persistentDataPathSetting;
        /// <summary>
        /// This is always Android here, whatever the host, where Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out language) ? language : SystemLanguage.English;
            }
        }
        public static string persistentDataPath
        {
            get
            {
                string path = persistentDataPathSetting ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        // There is no browser: the address is printed.
        public static void OpenURL(string url) { Debug.Log("[browser] open " + url); }
        // There is no renderer: a blank placeholder image is written where the game looks for it.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng);
            Debug.Log("[screen] captured " + path);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, Inversed = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        private static bool spinning;
        /// <summary>
        /// The style is ignored here; Unity records it for the indicator it shows on Android.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { if (!spinning) Debug.Log("[indicator] on"); spinning = true; }
        public static void StopActivityIndicator() { if (spinning) Debug.Log("[indicator] off"); spinning = false; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless stand-in"; } }
    }

    /// <summary>Kept in playerprefs.json under persistentDataPath, so a later start sees what was saved.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, double> floats = new Dictionary<string, double>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        private static Store store;
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonMapper.ToObject<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }
        internal static void Reload() { store = null; }
        private static void Save() { File.WriteAllText(FilePath, JsonMapper.ToJson(Data)); }

        public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each Set writes the whole file at once, where Unity writes to disk only on
        /// PlayerPrefs.Save or on quitting; ints, floats and strings also sit in separate tables,
        /// so one key can hold a value of each type, unlike Unity, where a key has one value.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static float GetFloat(string key, float defaultValue = 0) { double v; return Data.floats.TryGetValue(key, out v) ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
    }

    /// <summary>Hands on to LitJson: public fields, arrays inside, unknown fields skipped.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonMapper.ToObject<T>(json); }
        public static string ToJson(object obj) { return JsonMapper.ToJson(obj); }
    }

    /// <summary>
    /// Prefabs that the host registered under their path, else files under the build output's
    /// Resources/ folder: a TextAsset with a file's bytes, a Sprite from a PNG.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        internal static void Register(string path, Object asset) { registered[path] = asset; }
        internal static void Clear() { registered.Clear(); }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            Object found;
            if (registered.TryGetValue(path, out found)) return found as T;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            bool wantSprite = typeof(T) == typeof(Sprite);
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)
                && (!wantSprite || f.EndsWith(".png", StringComparison.OrdinalIgnoreCase)));
            if (file == null) return null;
            byte[] bytes = File.ReadAllBytes(file);
            if (wantSprite)
            {
                Texture2D texture = Texture2D.FromPng(bytes);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                sprite.name = Path.GetFileNameWithoutExtension(file);
                return sprite as T;
            }
            // Any request other than Sprite gets the file's raw bytes as a TextAsset, where Unity
            // gives the imported asset's type, such as a Texture2D for a PNG.
            return new TextAsset(bytes) { name = Path.GetFileNameWithoutExtension(file) } as T;
        }
    }
}
