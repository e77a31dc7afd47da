// Stand-in for Unity's engine (UnityEngine): time, input, logging, the application, PlayerPrefs,
// Resources (read from src/Resources) and scene loading by name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        /// <summary>Inside FixedUpdate this is the fixed step, as in Unity.</summary>
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : Engine.FrameSeconds * scale;
        public static float unscaledDeltaTime => Engine.FrameSeconds;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)Engine.time;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;

        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>Set by the host between frames; Down and Up are true for exactly one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<object> held = new HashSet<object>();
        private static readonly HashSet<object> pendingDown = new HashSet<object>(), pendingUp = new HashSet<object>();
        private static readonly HashSet<object> down = new HashSet<object>(), up = new HashSet<object>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);

        internal static void Set(object control, bool pressed)
        {
            if (pressed && held.Add(control)) pendingDown.Add(control);
            if (!pressed && held.Remove(control)) pendingUp.Add(control);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pendingDown);
            up.UnionWith(pendingUp);
            pendingDown.Clear();
            pendingUp.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            EndFrame();
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        /// <summary>Every line logged, with its level; the host prints them.</summary>
        internal static event Action<LogType, string> Logged;

        private static void Write(LogType type, string message)
        {
            if (Logged != null) Logged(type, message);
            else Console.WriteLine(type == LogType.Log ? message : $"{type}: {message}");
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());
    }

    public static class Application
    {
        private static string dataPath;

        /// <summary>
        /// These are fixed values here. In Unity isEditor is true inside the editor, and isPlaying
        /// is false in edit mode.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;

        /// <summary>A writable folder of this machine; MATE3_DATA_PATH points it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    // Unity derives this path from the company and product names. Here it is the
                    // environment variable's value or a subfolder of the temp folder.
                    dataPath = Environment.GetEnvironmentVariable("MATE3_DATA_PATH")
                        ?? Path.Combine(Path.GetTempPath(), "Mate3");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary, so nothing outlasts the process. Unity writes
        /// PlayerPrefs to disk.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>
    /// Reads src/Resources/&lt;path&gt;.png: a Sprite or Texture2D named after the file; null when
    /// there is none.
    /// </summary>
    public static class Resources
    {
        private static string root;

        private static string Root
        {
            get
            {
                if (root == null)
                {
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); root == null && dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "src", "Resources");
                        if (Directory.Exists(candidate)) root = candidate;
                    }
                }
                return root ?? "Resources";
            }
        }

        /// <summary>
        /// Only .png files load here, and only as Texture2D or Sprite: any other T gives null even
        /// when the file exists. Unity loads any asset type from its built Resources.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string png = Path.Combine(Root, path + ".png");
            if (File.Exists(png))
            {
                var texture = Texture2D.FromPng(File.ReadAllBytes(png), Path.GetFileNameWithoutExtension(png));
                if (typeof(T) == typeof(Texture2D)) return texture as T;
                if (typeof(T) == typeof(Sprite))
                {
                    return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) as T;
                }
            }
            return null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads a scene by the name its builder was registered under: the load happens at the end of
    /// the frame; a name with no builder logs an error and nothing else changes.
    /// </summary>
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName);
    }
}
