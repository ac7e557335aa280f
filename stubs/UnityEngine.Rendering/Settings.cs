// Stand-in for QualitySettings, SystemInfo, GraphicsDeviceType, ColorUtility and Resolution (Unity): plain values, no device.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4
    }
}

namespace UnityEngine
{
    public sealed class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }

        /// <summary>
        /// Any index is kept and nothing is applied, while Unity switches to that level from the
        /// project's list of levels.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public sealed class SystemInfo
    {
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
        }

        static string Hex(float v)
        {
            return ((int)Math.Round(Math.Clamp(v, 0f, 1f) * 255f)).ToString("X2");
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }
}
