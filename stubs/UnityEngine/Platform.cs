// Stand-in for Unity's Time, Application, Screen, Input, KeyCode and Debug: values the frame loop sets; the log goes to stdout.
using System;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public class Application
    {
        public static string dataPath { get { return Engine.DataPath.Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string companyName { get { return Engine.CompanyName; } }
        public static string productName { get { return Engine.ProductName; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Quits at the end of the frame, after OnApplicationQuit, unless one of them calls CancelQuit.</summary>
        public static void Quit() { Engine.QuitAsked = true; }
        public static void CancelQuit() { Engine.QuitCancelled = true; }
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// This is always 1920x1080 at 60 Hz, whatever SetResolution sets. Unity reports the
        /// display's actual mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum KeyCode { None = 0, Return = 13, Space = 32, KeypadEnter = 271, F5 = 286, F6, F7, F8, F12 = 293 }

    /// <summary>Reads what UnityStandIn.Engine holds for the current frame; an unknown name reads as not pressed.</summary>
    public class Input
    {
        public static bool GetButton(string buttonName) { return Engine.HeldNow.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return Engine.HeldNow.Contains(buttonName) && !Engine.HeldLast.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown("key:" + key); }
        public static bool GetKeyUp(KeyCode key) { return !Engine.HeldNow.Contains("key:" + key) && Engine.HeldLast.Contains("key:" + key); }
        public static bool GetMouseButton(int button) { return GetButton("mouse:" + button); }
        public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse:" + button); }
        /// <summary>
        /// An axis name not held gives 0 here. Unity throws an ArgumentException for an axis that
        /// isn't set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return Engine.Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// This is the same as GetAxis here. In Unity, GetAxis smooths keyboard input and
        /// GetAxisRaw doesn't.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool anyKeyDown { get { foreach (string b in Engine.HeldNow) { if (!Engine.HeldLast.Contains(b)) { return true; } } return false; } }
        public static Vector3 mousePosition { get { return Engine.MousePosition; } }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static void ResetInputAxes() { Engine.ResetInput(); }
    }

    public class Debug
    {
        public static bool isDebugBuild { get { return Engine.IsDebugBuild; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
    }
}
