// Stand-in for Unity's Time, Application, Debug, Input, Resources and TextAsset, and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { English = 10, Japanese = 22, Vietnamese = 39 }

    public enum KeyCode { Escape = 27 }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    /// The frame clock: each Host.Step is 1/30 s, scaled by timeScale for time and deltaTime.
    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return frameCount > 0 ? Host.Frame : 0f; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        internal static string level = "";
        public static string loadedLevelName { get { return level; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return Host.DataDir; } }
        public static SystemLanguage systemLanguage { get { return Host.Language; } }
        public static int targetFrameRate { get; set; } = -1;

        /// Loads at the end of the frame: the registered scene replaces the current one.
        public static void LoadLevel(string name) { Host.LoadLevel(name, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Host.LoadLevel(name, op);
            return op;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(Text(message), false); }
        public static void LogError(object message) { Host.Print(Text(message), true); }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }

    /// Keys the host pressed for this frame (Host.KeyDown).
    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Resources
    {
        /// The asset registered under path, else Resources/path.txt beside the program as a TextAsset, else null.
        public static Object Load(string path)
        {
            Object o = Host.Resource(path);
            if (o != null) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }
}
