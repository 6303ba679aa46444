// Stand-in for the Unity engine's static services (no Unity code): time, input set by the host, prefs, logging, scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    // The host sets axes and buttons; a pressed button is down during the next frame only.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressButton(string buttonName) => pressed.Add(buttonName);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Clear()
        {
            axes.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    // In memory only.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static bool HasKey(string key) => data.ContainsKey(key);
        public static void DeleteAll() => data.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        /// <summary>
        /// Draws nothing in this stub; Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        /// <summary>
        /// This stub only prints the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("OpenURL: " + url);
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub only prints the path, whereas Unity plays the movie on the device.
        /// </summary>
        public static void PlayFullScreenMovie(string path) => Host.Print("Movie: " + path);
    }
}

namespace UnityEngine.SceneManagement
{
    // The host registers each scene's builder; a load happens at the end of the frame.
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
