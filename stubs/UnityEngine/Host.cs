// Stand-in for the device and player services Unity gives the game (Screen, Input, SystemInfo,
// QualitySettings, Application, Debug, PlayerPrefs, Resources). The host or a test sets what the
// device would report; what the game asks of the platform is recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum SystemLanguage { English }
    public enum KeyCode { Escape }

    public static class Screen
    {
        public static int width, height;
        public static float dpi;
        public static ScreenOrientation orientation;
    }

    public static class Input
    {
        public static bool touchSupported;
        public static DeviceOrientation deviceOrientation;
        public static Vector3 mousePosition;
        static bool pointerDown;
        static readonly List<KeyCode> keysDown = new List<KeyCode>();

        /// <summary>
        /// Only button 0 can read as held; any other button number always gives false here, while
        /// Unity reports each mouse button on its own.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pointerDown; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host: puts the pointer down or up at a screen position.</summary>
        public static void SetPointer(bool down, Vector2 screenPosition)
        {
            pointerDown = down;
            mousePosition = screenPosition;
        }

        /// <summary>Host: the key reads as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame() { keysDown.Clear(); }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize;
        public static string deviceModel;
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit;
    }

    public static class Application
    {
        public static string identifier;
        public static RuntimePlatform platform;
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        /// <summary>
        /// OpenURL only appends to openedURLs and Quit only sets quitRequested; in Unity they hand
        /// the URL to the system and close the player.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            errors.Add(message + "");
            Console.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>Key-value store kept in a file, so a later launch reads what an earlier one saved.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string path { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host: serves an asset (a blank sound or sprite) under a path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset))
            {
                if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)prefab.GetComponent(typeof(T));
                return asset as T;
            }
            // Only TextAssets are read from disk, and only files ending .xml, .txt or .json; Unity
            // also loads other asset types from Resources folders and reads text assets with other
            // extensions such as .bytes or .csv.
            if (typeof(T) == typeof(TextAsset))
                foreach (string extension in new[] { ".xml", ".txt", ".json" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                    if (File.Exists(file)) return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
                }
            return null;
        }
    }
}
