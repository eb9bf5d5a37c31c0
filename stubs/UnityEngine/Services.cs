// Stand-in for the Unity engine: input, screen, application, quality settings, time, resources and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>What the host queued for this frame (Engine.Tap, Engine.PressKey); cleared when the frame ends.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static bool s_MouseDown;
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
        /// <summary>
        /// Only button 0 can read true here, and only in the frame of a Tap; Unity also reports the
        /// other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        /// <summary>
        /// GetKey and GetKeyDown both read only the keys queued for this frame, so GetKey does not
        /// stay true while a key is held, as it does in Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        internal static void Tap(Vector2 screen)
        {
            mousePosition = screen;
            s_MouseDown = true;
            s_Touches = new[] { new Touch { position = screen, phase = TouchPhase.Began } };
        }
        internal static void Clear() { s_MouseDown = false; s_Touches = new Touch[0]; s_Keys.Clear(); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub; Unity gives the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void OpenURL(string url) { Engine.Output("OpenURL: " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed per-application folder; this stub uses GAME_SAVE_DIR or a
                // save folder under the current directory, and creates it on every read.
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Prefabs the host registered, else Sprite, AudioClip and TextAsset from files under Resources/ beside the build.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object found;
            if (Engine.s_Resources.TryGetValue(path, out found)) return found as T;
            string key = typeof(T).Name + ":" + path;
            if (s_Cache.TryGetValue(key, out found)) return (T)found;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, name + ".*")
                .FirstOrDefault(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == name);
            if (file == null) return null;
            Object asset = null;
            if (typeof(T) == typeof(Sprite)) asset = new Sprite(name);
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip(name);
            else if (typeof(T) == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file)) { name = name };
            if (asset != null) s_Cache[key] = asset;
            return asset as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(Str(message)); }
        public static void LogWarning(object message) { Engine.Output("Warning: " + Str(message)); }
        public static void LogError(object message) { Engine.Output("Error: " + Str(message)); }
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
    }
}
