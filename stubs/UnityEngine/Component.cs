// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines included).
// Not Unity's code: written from what the project's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;
        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }
        // The old shortcut property the scripts still use.
        public Camera camera { get { return owner.GetComponent<Camera>(); } }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            // Setting enabled to true calls no OnEnable in this stub, unlike Unity, which calls
            // OnEnable when an awake behaviour on an active object is enabled; only disabling
            // calls OnDisable here.
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!value && this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken)
                    FrameLoop.Call(mb, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void ResetRuntimeState()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }

        /// <summary>Runs the routine up to its first yield now, then once a frame as its yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // No check for an inactive object here, unlike Unity, which refuses to start a
            // coroutine on an inactive GameObject and logs an error.
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    /// <summary>A running routine; resumes on the frame its last yield asks for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool atEndOfFrame;
        private WWW waitingWww;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done || endOfFrame != atEndOfFrame) return false;
            if (waitingWww != null && !waitingWww.isDone) return false;
            return Time.frameCount >= resumeFrame && Time.time >= resumeTime - 1e-4f;
        }

        internal void Step()
        {
            waitingWww = null;
            atEndOfFrame = false;
            if (routine.MoveNext())
            {
                object y = routine.Current;
                resumeFrame = Time.frameCount + 1;
                resumeTime = 0f;
                // Yielding another Coroutine resumes on the next frame in this stub, unlike Unity,
                // which waits until that coroutine has finished.
                if (y is WaitForSeconds w) { resumeTime = Time.time + w.seconds; resumeFrame = Time.frameCount; }
                else if (y is WaitForEndOfFrame) { atEndOfFrame = true; resumeFrame = Time.frameCount; }
                else if (y is WWW www) waitingWww = www;
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
