/*
 * Stand-in of the Unity engine (not the engine): immediate-mode GUI, screen, application, time,
 * resources, log and player preferences. The GUI draws nothing: it keeps what a frame drew and
 * answers a button with the click that the host queued. Player preferences live in a small file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        #region Fields

        public static GUISkin skin;
        public static readonly List<KeyValuePair<Rect, string>> Buttons = new List<KeyValuePair<Rect, string>>();
        public static readonly List<string> Drawn = new List<string>();
        private static Vector2? _click;

        #endregion

        #region Methods(Public)

        public static void Label(Rect position, string text)
        {
            Drawn.Add("label: " + text);
        }

        public static bool Button(Rect position, string text)
        {
            Drawn.Add("button: " + text);
            Buttons.Add(new KeyValuePair<Rect, string>(position, text));
            return _click.HasValue && position.Contains(_click.Value);
        }

        /// <summary>
        /// Returns the value passed in, unchanged; Unity returns the value the user dragged the
        /// slider to.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Drawn.Add("slider: " + value);
            return value;
        }

        /// <summary>
        /// The host's click: the next frame's buttons that contain the point answer true.
        /// </summary>
        public static void QueueClick(Vector2 point)
        {
            _click = point;
        }

        #endregion

        #region Methods(Private)

        internal static void BeginFrame()
        {
            Buttons.Clear();
            Drawn.Clear();
        }

        internal static void EndFrame()
        {
            _click = null;
        }

        #endregion
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static bool isEditor = false;

        /// <summary>
        /// Only logs the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of 1/60 second; Unity's deltaTime changes from frame to frame.
        /// </summary>
        public const float deltaTime = 1f / 60f;

        public static int frameCount { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject prefab;
            return Prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }

        /// <summary>
        /// The host's prefab: taken out of the scene and kept under its path.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            GameObject.All.Remove(prefab);
            Prefabs[path] = prefab;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing; Unity draws the line as a gizmo in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class PlayerPrefs
    {
        private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> _values;

        private static Dictionary<string, int> Values
        {
            get
            {
                return _values = _values ?? (File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>());
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
