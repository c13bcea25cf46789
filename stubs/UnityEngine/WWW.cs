// Stand-in for the Unity engine (UnityEngine.WWW): fetches an http URL in the background; a
// coroutine that yields it resumes when it is done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task task;
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(1, 1);
                t.LoadImage(bytes);
                return t;
            }
        }

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try { bytes = await http.GetByteArrayAsync(url); }
                catch (Exception e) { error = e.Message; }
            });
        }
    }
}
