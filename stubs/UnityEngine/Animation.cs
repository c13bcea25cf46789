// Stand-in for the Unity engine (UnityEngine.Animation): plays clips by name. Nothing moves; the
// clip last played is kept. Not Unity's code: written from what the project's scripts call.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private string playing;
        public bool Play(string animation) { playing = animation; return true; }
        public void Rewind(string name) { }
        public bool IsPlaying(string name) { return playing == name; }
    }
}
