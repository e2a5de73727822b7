// Stand-in for the Unity engine: time, input, screen, application paths, PlayerPrefs,
// Resources, logging, yield instructions and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame is 1/60 s; scaled by timeScale as it stood when the frame began.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 60f;

        public static float timeScale { get; set; } = 1f;

        public static float time { get { return (float)(PlayerLoop.ScaledFrames / 60.0); } }

        public static float unscaledTime { get { return (float)(PlayerLoop.Frames / 60.0); } }
    }

    public enum KeyCode
    {
        A,
        D,
        Q,
        S,
        W
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        private static readonly List<(Touch touch, int frames)> held = new List<(Touch, int)>();

        public static Touch[] touches { get { return held.Select(h => h.touch).ToArray(); } }

        public static int touchCount { get { return held.Count; } }

        /// <summary>
        /// True in the frame after the host pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void Hold(Vector2 position, int frames)
        {
            held.Add((new Touch { position = position }, frames));
        }

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = held.Count - 1; i >= 0; i--)
            {
                held[i] = (held[i].touch, held[i].frames - 1);
                if (held[i].frames <= 0)
                {
                    held.RemoveAt(i);
                }
            }
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
            held.Clear();
        }
    }

    /// <summary>
    /// The device's screen in pixels: UNITY_SCREEN as WIDTHxHEIGHT, or else 1080x1920.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return Size(0, 1080); } }

        public static int height { get { return Size(1, 1920); } }

        private static int Size(int index, int fallback)
        {
            string[] size = (Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? string.Empty).Split('x');
            return size.Length == 2 && int.TryParse(size[index], out int pixels) && pixels > 0 ? pixels : fallback;
        }
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Italian,
        Japanese,
        Portuguese,
        Russian,
        Spanish
    }

    public static class Application
    {
        // A white 1 x 1 PNG, the blank placeholder for a screenshot.
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

        /// <summary>
        /// The folder that holds Resources/: UNITY_DATA_PATH, or else the checkout's src/.
        /// </summary>
        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(path) && dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
                    {
                        path = Path.Combine(dir.FullName, "src");
                    }
                }
                return path;
            }
        }

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH, or else a folder in the user's home.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "RhythmRun")
                    : path;
            }
        }

        /// <summary>
        /// Taken from the language of LANG; tests may set it.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = FromLang(Environment.GetEnvironmentVariable("LANG") ?? string.Empty);

        public static int targetFrameRate { get; set; }

        private static SystemLanguage FromLang(string lang)
        {
            switch (lang.Split('.')[0])
            {
                case "zh_CN": return SystemLanguage.ChineseSimplified;
                case "zh_TW": return SystemLanguage.ChineseTraditional;
            }
            switch (lang.Split('_', '.')[0])
            {
                case "ja": return SystemLanguage.Japanese;
                case "ru": return SystemLanguage.Russian;
                case "de": return SystemLanguage.German;
                case "fr": return SystemLanguage.French;
                case "es": return SystemLanguage.Spanish;
                case "pt": return SystemLanguage.Portuguese;
                case "it": return SystemLanguage.Italian;
                default: return SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL to standard output, unlike Unity, which opens it in the device's
            // browser or store app.
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary>
        /// Nothing is rendered: writes a blank placeholder image of that name.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(persistentDataPath);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankPng));
        }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, so values last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static string loadedFrom;

        private static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        /// <summary>
        /// The values of the file under the current persistentDataPath, read when that changes.
        /// </summary>
        private static Dictionary<string, string> Values
        {
            get
            {
                string file = File;
                if (file != loadedFrom)
                {
                    loadedFrom = file;
                    values.Clear();
                    foreach (string line in System.IO.File.Exists(file) ? System.IO.File.ReadAllLines(file) : new string[0])
                    {
                        string[] pair = line.Split('\t', 2);
                        if (pair.Length == 2)
                        {
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Any stored text that parses as a number comes back here, so a value saved with
            // SetString can be read with GetInt, which Unity, keeping int and string entries
            // apart, does not do.
            return int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every set rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save is called or the application quits.
            System.IO.File.WriteAllLines(File, values.Select(v => v.Key + "\t" + v.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Application.dataPath/Resources/path.*: a text file gives a TextAsset, a sound file
        /// an AudioClip named after it, a missing one null.
        /// </summary>
        public static Object Load(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path)));
            FileInfo file = dir.Exists ? dir.GetFiles(Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            switch (file?.Extension.ToLowerInvariant())
            {
                case ".csv":
                case ".txt":
                    return new TextAsset { name = Path.GetFileNameWithoutExtension(file.Name), text = System.IO.File.ReadAllText(file.FullName) };
                case ".wav":
                case ".ogg":
                case ".mp3":
                    // The clip carries only its name and no sound data is read, unlike a Unity
                    // clip, which holds the samples.
                    return new AudioClip { name = Path.GetFileNameWithoutExtension(file.Name) };
                default:
                    return null;
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>
        /// Loads at once; a coroutine that yields the request goes on in the next frame.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load<T>(path), isDone = true };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output rather than to Unity's console and log file.
            Console.WriteLine(message);
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting { get { return predicate(); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so nothing is added, unlike Unity, which adds the named component
        /// when the script is attached.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
