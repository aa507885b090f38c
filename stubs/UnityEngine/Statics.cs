// Stand-in for Unity's static services: time, input, screen, logging, preferences and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's static services with fixed, in-memory values: frames of one sixtieth
    /// of a second, a mouse without touches, a set screen size, logging to standard error and
    /// preferences kept only while the process runs.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Always one sixtieth of a second, unlike Unity, where it varies with real frame time.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
        public static float unscaledTime { get { return time; } }
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool down, wasDown, previous;
        public static Vector3 mousePosition { get; internal set; }
        public static bool touchSupported { get { return false; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }

        internal static void beginFrame()
        {
            previous = wasDown;
            wasDown = down;
        }

        internal static void reset() { down = wasDown = previous = false; }

        /// <summary>
        /// Only button 0 ever reports pressed in this stub.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && wasDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && wasDown && !previous; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !wasDown && previous; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Nothing is written to disk, unlike Unity, so values vanish when the process ends.
        /// </summary>
        public static void Save() { }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void OpenURL(string url)
        {
            Player.openedUrls.Add(url);
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class SystemInfo
    {
        static string id;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    var source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value { get { return (float)random.NextDouble(); } }
        public static float Range(float min, float max) { return min + value * (max - min); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }
}
