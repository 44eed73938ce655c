// Stand-ins for Unity's Time, Application, PlayerPrefs, Resources, Debug, Screen and Input, written for this
// project from the game's calls; not Unity's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        static bool inFixed;
        /// <summary>
        /// This is always the frame clock. Unlike Unity, it does not switch to fixedTime when read
        /// during a fixed step.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Counts only the frame deltas the host passes in and restarts at zero on reset, where
        /// Unity's reads the real clock since start.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get { return frameDelta; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta * timeScale; } }
        internal static void BeginFrame(float dt) { frameDelta = dt; time += dt * timeScale; unscaledTime += dt; }
        internal static void EndFrame() { frameCount++; }
        internal static void BeginFixed() { inFixed = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
        internal static void ResetClock() { time = unscaledTime = fixedTime = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; frameDelta = 0; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName { get; private set; } = "";
        public static bool isLoadingLevel { get; private set; }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Platform is always Android and reachability always the local network here, whatever
        /// machine runs the program. Unity reports the actual platform and connection.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>The folder named by GAME_DATA_DIR, else "gamedata" under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>Set by Quit; the host stops its loop.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }

        public static void LoadLevel(string name) { isLoadingLevel = true; Engine.RequestLoad(name); }
        public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string name) { isLoadingLevel = true; return Engine.RequestLoadAsync(name); }
        internal static void SetLevel(int index, string name) { loadedLevel = index; loadedLevelName = name; isLoadingLevel = false; }
        internal static void ResetLevel() { loadedLevel = -1; loadedLevelName = ""; isLoadingLevel = false; quitRequested = false; }
    }

    /// <summary>Kept in a file, "prefs.txt" under persistentDataPath; every change is written at once.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = path;
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
        /// <summary>Forgets the cached values, so the next read comes from the file.</summary>
        public static void Reload() { values = null; }
        public static IEnumerable<KeyValuePair<string, string>> All { get { return Values.OrderBy(kv => kv.Key, StringComparer.Ordinal).ToList(); } }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("f:") ? float.Parse(v.Substring(2), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }
    }

    /// <summary>Loads from the "Resources" folder beside the program, by path without extension.</summary>
    public static class Resources
    {
        public static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            var full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            foreach (var file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f))
            {
                var asset = FromFile(file, name, type);
                if (asset != null && type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        static Object FromFile(string file, string name, Type type)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // An audio file gives an empty clip that carries only the name; no samples are
                // read.
                case ".wav": case ".mp3": case ".ogg": return new AudioClip { name = name };
                case ".png": case ".jpg":
                    var tex = new Texture2D(2, 2) { name = name };
                    tex.LoadImage(File.ReadAllBytes(file));
                    return tex;
                // A material file gives a material with no shader, and a prefab file gives an
                // empty object named after the file. Unity loads their stored contents.
                case ".mat": return new Material((Shader)null) { name = name };
                case ".prefab": return Engine.Prefab(new GameObject(name));
                case ".txt": case ".bytes": case ".json": case ".xml": return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            return null;
        }

        /// <summary>
        /// Empty here, where Unity frees assets that are no longer referenced and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, where Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Engine.Report(e); }
        /// <summary>
        /// Draws nothing; Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Screen
    {
        /// <summary>A 5.5-inch 1920x1080 phone held in landscape.</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 400f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
    }

    /// <summary>Input that the host sets: touches, keys, tilt, mouse.</summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        static int lastFrame = -1;

        public static int touchCount { get { Roll(); return touches.Count; } }
        public static Touch GetTouch(int index) { Roll(); return touches[index]; }
        public static Touch[] allTouches { get { Roll(); return touches.ToArray(); } }
        public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Gyroscope gyro { get; } = new Gyroscope();

        public static bool GetKey(KeyCode key) { Roll(); return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { Roll(); return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { Roll(); return up.Contains(key); }
        public static bool GetMouseButton(int b) { Roll(); return mouseHeld.Contains(b); }
        public static bool GetMouseButtonDown(int b) { Roll(); return mouseDown.Contains(b); }
        public static bool GetMouseButtonUp(int b) { Roll(); return mouseUp.Contains(b); }

        // Down/up flags and touch phases last one frame: they roll over when the frame count moves on.
        static void Roll()
        {
            if (lastFrame == Time.frameCount) return;
            if (lastFrame >= 0)
            {
                down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear();
                touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
                for (int i = 0; i < touches.Count; i++) { var t = touches[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touches[i] = t; }
            }
            lastFrame = Time.frameCount;
        }

        /// <summary>Host: a key goes down or up for the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            Roll();
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }
        /// <summary>Host: finger f touches, moves to or lifts from (x, y), pixels from the bottom left.</summary>
        public static void SetTouch(int finger, TouchPhase phase, Vector2 position)
        {
            Roll();
            int i = touches.FindIndex(t => t.fingerId == finger);
            var old = i >= 0 ? touches[i] : new Touch { fingerId = finger, position = position, tapCount = 1 };
            // The tap count is always 1, where Unity counts quick repeated taps on the device.
            var touch = new Touch { fingerId = finger, position = position, deltaPosition = position - old.position, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase };
            if (i >= 0) touches[i] = touch; else touches.Add(touch);
            if (touches[0].fingerId == finger) mousePosition = position; // the first touch moves the mouse, as on a device
        }
        internal static void Clear()
        {
            touches.Clear(); held.Clear(); down.Clear(); up.Clear(); mouseHeld.Clear(); mouseDown.Clear(); mouseUp.Clear();
            lastFrame = -1; acceleration = new Vector3(0, 0, -1);
        }
    }
}

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>GAME_DEVICE_ID when set, else an id made from the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = System.Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "device-" + System.Environment.MachineName.ToLowerInvariant() : id;
            }
        }
        /// <summary>
        /// Fixed values here, where Unity asks the device.
        /// </summary>
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsAccelerometer { get { return true; } }
    }
}
