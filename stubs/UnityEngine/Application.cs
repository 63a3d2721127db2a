// Stand-in for the Unity engine (not the engine itself): the application, its web page, saved
// preferences (kept in memory), time, screen and log. The host sets what it reads (stream progress,
// the save folder) and reads what it sets (a quit, the page's calls).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ExecuteInEditMode : Attribute { }

    public static class Application
    {
        public static bool isPlaying = true;
        public static int streamedBytes;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "balloon-save");

        public static void Quit() { Engine.quit = true; }

        // The scene loads at the end of this frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static bool CanStreamedLevelBeLoaded(string name) { return Engine.Progress(name) >= 1f; }

        public static int levelCount { get { return Engine.sceneNames.Count; } }

        public static float GetStreamProgressForLevel(int index)
        {
            return index >= 0 && index < levelCount ? Engine.Progress(Engine.sceneNames[index]) : 0f;
        }

        public static float GetStreamProgressForLevel(string name) { return Engine.Progress(name); }

        public static void ExternalEval(string script) { Page("eval " + script); }

        public static void ExternalCall(string function, params object[] args)
        {
            Page("call " + function + "(" + string.Join(", ", args) + ")");
        }

        static void Page(string text)
        {
            Engine.page.Add(text);
            if (Engine.echo) Console.WriteLine("[page] " + text);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> keys = new Dictionary<string, string>();

        public static bool HasKey(string key) { return keys.ContainsKey(key); }

        public static string GetString(string key)
        {
            string value;
            return keys.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value) { keys[key] = value; }
    }

    public static class Time
    {
        public static float deltaTime, fixedDeltaTime, fixedTime, timeSinceLevelLoad;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.log.Add("" + message);
            if (Engine.echo) Console.WriteLine("[log] " + message);
        }
    }
}
