// Host-side part of the engine stand-in (not a Unity API): what the Unity player does around the
// scripts. It loads a scene (Awake after the scene is built), then runs frames over simulated time:
// Start before a behaviour's first Update, then FixedUpdate, Update, coroutines, OnGUI and
// end-of-frame coroutines, only for active, enabled behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static bool loading;
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();
        private static readonly HashSet<Assembly> snapped = new HashSet<Assembly>();

        /// <summary>Ends play: destroys every object, sets time back to zero and gives the static
        /// fields of the given assemblies their first values again, as a fresh domain would.</summary>
        public static void Reset(params Assembly[] domain)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyTree();
            objects.Clear();
            pendingAwake.Clear();
            loading = false;
            Time.Reset();
            GUI.labels.Clear();
            foreach (Assembly asm in domain)
            {
                if (snapped.Add(asm)) Snapshot(asm);
                foreach (var kv in statics) if (kv.Key.DeclaringType.Assembly == asm) kv.Key.SetValue(null, Copy(kv.Value));
            }
        }

        private static void Snapshot(Assembly asm)
        {
            foreach (Type t in asm.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) statics[f] = Copy(f.GetValue(null));
            }
        }

        private static object Copy(object v)
        {
            if (v is Array a) return a.Clone();
            if (v is ICollection && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
            return v;
        }

        public static void BeginScene() { loading = true; }

        /// <summary>Runs Awake for every active behaviour built since BeginScene.</summary>
        public static void EndScene()
        {
            loading = false;
            foreach (MonoBehaviour mb in pendingAwake.ToArray())
                if (!mb.gameObject.isAsset && mb.gameObject.activeInHierarchy) Wake(mb);
            pendingAwake.Clear();
        }

        /// <summary>Marks a GameObject as an asset (a prefab): it is never run, only cloned.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            Unregister(go);
            return go;
        }
        private static void Unregister(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            for (int i = 0; i < go.transform.childCount; i++) Unregister(go.transform.GetChild(i).gameObject);
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            float end = Time.time + seconds - dt * 0.5f;
            do Frame(dt); while (Time.time < end);
        }

        public static void Frame(float dt = 0.02f)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour mb in Live()) if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once a frame whatever dt is, unlike Unity, which runs it
            // zero or more times a frame to keep a fixed step. The frame calls no LateUpdate, and
            // OnGUI runs once rather than once per GUI event as in Unity.
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update");
            RunCoroutines(false);
            GUI.labels.Clear();
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "OnGUI");
            Application.EndOfFrame();
            RunCoroutines(true);
        }

        private static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken) list.Add(mb);
            }
            return list;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                        foreach (Coroutine co in mb.coroutines.ToArray())
                            if (co.Ready(endOfFrame) && go.activeInHierarchy) co.Step();
            }
        }

        internal static void Added(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.gameObject.isAsset) return;
            if (loading) pendingAwake.Add(mb);
            else Wake(mb);
        }

        internal static void Activated(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                // Activation wakes behaviours but calls no OnEnable, unlike Unity, which calls
                // OnEnable on each enabled behaviour that becomes active.
                if (loading) { if (!mb.awoken && !pendingAwake.Contains(mb)) pendingAwake.Add(mb); }
                else if (!mb.awoken) Wake(mb);
            }
            for (int i = 0; i < go.transform.childCount; i++) Activated(go.transform.GetChild(i).gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                mb.StopAllCoroutines();
                if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
            }
            for (int i = 0; i < go.transform.childCount; i++)
                if (go.transform.GetChild(i).gameObject.activeSelf) Deactivated(go.transform.GetChild(i).gameObject);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            if (Invoke(m, mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            // An exception from a script method leaves the frame here, unlike Unity, which logs it
            // and goes on with the remaining scripts.
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length <= 1 && (m == null || c.GetParameters().Length == 0)) m = c;
            methods[(type, name)] = m;
            return m;
        }
    }
}
