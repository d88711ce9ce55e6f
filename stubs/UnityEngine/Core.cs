// Stand-in for the Unity engine's Time, Input, Screen, Cursor, Application and Debug (UnityEngine).
// Input is set by the host (the example or a test) between frames; Debug prints to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float frameTime = 0.02f;
        public static float deltaTime => frameTime;
        public static float unscaledDeltaTime => frameTime;
        internal static float fixedDeltaTime => frameTime;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset(float step)
        {
            frameTime = step;
            time = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            time = frameCount * frameTime;
        }
    }

    public enum KeyCode { Tab }

    /// <summary>Axes, buttons and keys by name. GetButtonDown and GetButtonUp hold in the frame the state changed.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> heldLastFrame = new HashSet<string>();

        /// <summary>Host side: sets an axis until it is set again.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>Host side: holds or releases a button or a key ("k", "tab", "Fire1").</summary>
        public static void SetButton(string name, bool down)
        {
            if (down) held.Add(name);
            else held.Remove(name);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            heldLastFrame.Clear();
        }
        internal static void EndFrame() => heldLastFrame = new HashSet<string>(held);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && heldLastFrame.Contains(buttonName);

        public static bool GetKey(string name) => GetButton(name);
        public static bool GetKeyDown(string name) => GetButtonDown(name);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString().ToLowerInvariant());
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode { Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>The stand-in is a built player, never the editor.</summary>
        public static bool isEditor => false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        internal static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
