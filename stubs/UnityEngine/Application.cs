// Stand-in for Unity (UnityEngine): Application, Debug, Screen, Resolution, QualitySettings, Cursor, attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// Stand-in only: set by Quit; the start's loop stops on it.
        public static bool isQuitting { get; internal set; }

        // Sends OnApplicationQuit to every live MonoBehaviour, then marks the application as quitting.
        public static void Quit()
        {
            if (isQuitting) return;
            EngineLoop.Quit();
            isQuitting = true;
        }

        // The folder in CRUMB_DATA if set, else ~/.config/crumb (created on demand).
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("CRUMB_DATA");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "crumb");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        /// <summary>
        /// Warnings and errors go to standard output just like plain logs, with no level mark,
        /// whereas Unity's console tags each one as a warning or an error.
        /// </summary>
        public static void LogWarning(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static bool fullScreen
        {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
        // The display's modes (a common monitor) and its current mode.
        public static Resolution[] resolutions => new[]
        {
            R(1280, 720, 60), R(1366, 768, 60), R(1600, 900, 60), R(1920, 1080, 60), R(1920, 1080, 144)
        };
        /// <summary>
        /// Always 1920 x 1080 at 60 Hz, even after SetResolution; in Unity a fullscreen player
        /// reports the resolution it was last set to.
        /// </summary>
        public static Resolution currentResolution => R(1920, 1080, 60);
        static Resolution R(int w, int h, int hz) => new Resolution { width = w, height = h, refreshRate = hz };

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w; height = h; fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}
