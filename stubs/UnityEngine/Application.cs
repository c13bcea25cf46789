// Stand-in for the Unity engine (UnityEngine.Application): a desktop player, not Android. A
// screenshot is a blank picture written into persistentDataPath at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "mahjong-data");
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        private static readonly List<string> shots = new List<string>();

        public static void CaptureScreenshot(string filename) { shots.Add(filename); }

        internal static void EndOfFrame()
        {
            foreach (string name in shots)
            {
                Directory.CreateDirectory(persistentDataPath);
                File.WriteAllBytes(Path.Combine(persistentDataPath, name), new Texture2D(1, 1).EncodeToPNG());
            }
            shots.Clear();
        }
    }

    /// <summary>Java classes can't be resolved off Android: GetRawClass gives zero.</summary>
    public sealed class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className) { }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public T CallStatic<T>(string method, params object[] args) { throw new InvalidOperationException("no Java class off Android"); }
        public void CallStatic(string method, params object[] args) { throw new InvalidOperationException("no Java class off Android"); }
        public void Dispose() { }
    }
}
