// Stand-in for what the Unity engine reads off the phone (Time, Screen, SystemInfo, Application,
// Input, PlayerPrefs) and its console (Debug): plain values that the host sets, and a key=value
// file for PlayerPrefs. Not Unity's code; only what the game's scripts and the player call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The length of the current frame in seconds, set by the frame loop.</summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }

    public static class Application
    {
        public static string dataPath { get; set; }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] touches = new Touch[0];
        private static bool mouseDown;

        /// <summary>What the screen reports for the next frames, set by the host: a press of the mouse button (a finger landing) and the fingers on the screen.</summary>
        public static void SetFrame(bool mouseButtonDown, Vector3 mouse, params Touch[] fingers)
        {
            mouseDown = mouseButtonDown;
            mousePosition = mouse;
            touches = fingers;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Kept in a plain key=value file, a line each, so that a choice outlasts a launch.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        /// <summary>Reads the file that the host names, and keeps every change in it.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path).Where(line => line.Contains('=')))
                {
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
        }

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string value) ? value : defaultValue;

        public static int GetInt(string key, int defaultValue) => int.TryParse(GetString(key, null), out int value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            values[key] = value;
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void SetInt(string key, int value) => SetString(key, value.ToString());
    }
}
