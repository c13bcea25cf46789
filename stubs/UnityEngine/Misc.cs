// Stand-in for the Unity engine: attributes, Debug, GUI, Screen and the platform enum.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public static class Debug
    {
        /// <summary>Where the log goes; standard error unless the host points it elsewhere.</summary>
        public static TextWriter Out = Console.Error;
        public static void Log(object message) { Out.WriteLine(message); }
        public static void LogError(object message) { Out.WriteLine("Error: " + message); }
    }

    /// <summary>Immediate-mode GUI: what was drawn this frame is kept for the host to read.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        public static IList<string> Labels { get { return labels; } }
        public static void Label(Rect position, string text) { labels.Add(text); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }
}
