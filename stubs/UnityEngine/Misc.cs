// Stand-in for the Unity engine: Time (the engine clock), Input (the pointer), Debug (the log, to
// standard error), Application, Resources (the assets the host registers), PlayerPrefs (kept in a
// file) and scene loading (SceneManager, AsyncOperation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Realtime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)s_Time;
        public static float realtimeSinceStartup => (float)s_Realtime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_Time += deltaTime;
            s_Realtime += dt;
        }

        internal static void Reset()
        {
            s_Time = s_Realtime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        private static bool down, up, held;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        internal static void Down(Vector2 p) { mousePosition = p; down = true; held = true; }
        internal static void Move(Vector2 p) { mousePosition = p; }
        internal static void Up() { up = true; held = false; }
        internal static void EndFrame() { down = false; up = false; }

        internal static void Reset()
        {
            down = up = held = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    /// <summary>Each call writes one line to standard error: "[Log] ", "[Warning] ", "[Error] ".</summary>
    public static class Debug
    {
        public static void Log(object message) => Write("[Log] ", message);
        public static void Log(object message, Object context) => Write("[Log] ", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogWarning(object message, Object context) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogError(object message, Object context) => Write("[Error] ", message);

        /// <summary>The exception and where it was thrown, on one line.</summary>
        public static void LogException(Exception exception)
        {
            string where = (exception.StackTrace ?? "").Split('\n')[0].Trim();
            Write("[Error] ", exception.GetType().FullName + ": " + exception.Message + (where.Length > 0 ? " (" + where + ")" : ""));
        }

        /// <summary>Pauses the editor in Unity; nothing here.</summary>
        public static void Break() { }

        private static void Write(string prefix, object message) =>
            Console.Error.WriteLine(prefix + (message ?? "Null").ToString().Replace("\r", "").Replace("\n", " | "));
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 60;
        public static bool isPlaying => true;

        /// <summary>The system browser is the host's: the URL is written to the log.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host API: what Load returns for that path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;

        /// <summary>A component type gives that component of the registered prefab.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (o is T t) return t;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return null;
        }
    }

    /// <summary>Kept in memory and, after Open, in a file written on every change. The file holds
    /// one key a line: type (i, f, s), key and value, separated by tabs, with \ escapes.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        /// <summary>Host API: the file the prefs live in; loads it if it exists.</summary>
        public static void Open(string filePath)
        {
            file = filePath;
            values.Clear();
            if (!File.Exists(filePath)) return;
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "s": values[key] = value; break;
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }

        public static void Save()
        {
            if (file == null) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }

        private static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    /// <summary>A scene load: progress rises to 0.9 while allowSceneActivation is false; once it is
    /// true the scene changes at the end of the frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_SceneName;
        private float m_Progress;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; private set; }
        public float progress => m_Progress;

        internal void Tick(float dt)
        {
            if (!isDone) m_Progress = Math.Min(0.9f, m_Progress + dt * 1.8f);
        }

        internal void Complete()
        {
            m_Progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Null, with an error logged, for a name the host has no builder for.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            Engine.pendingLoad = new AsyncOperation { m_SceneName = sceneName };
            return Engine.pendingLoad;
        }
    }
}
