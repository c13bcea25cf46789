// Stand-in for the Unity engine (UnityEngine.Resources and the asset types). Text assets are read
// from the Resources folder shipped beside the program; art (prefabs, sounds, pictures) comes back
// as a blank placeholder of the asked type.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
                if (Directory.Exists(dir))
                    foreach (string f in Directory.GetFiles(dir, name + ".*"))
                        return new TextAsset(File.ReadAllBytes(f)) { name = name };
                return null;
            }
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            // Any other type, found or not, gives a fresh prefab GameObject here; Unity's
            // Resources.Load gives null for a missing path.
            var go = new GameObject(name);
            FrameLoop.MakePrefab(go);
            return go;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public TextAsset(byte[] data) { bytes = data; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        private byte[] data;
        public Texture2D(int width, int height) { }
        /// <summary>
        /// The bytes are kept undecoded, and EncodeToPNG returns them as given; Unity decodes them
        /// and writes a new PNG.
        /// </summary>
        public bool LoadImage(byte[] bytes) { data = bytes; return true; }
        /// <summary>The picture's bytes; a blank one when nothing was loaded.</summary>
        public byte[] EncodeToPNG() { return data ?? Blank; }
        private static readonly byte[] Blank = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
    }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    /// <summary>Plays clips: nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip c) { }
    }
}
