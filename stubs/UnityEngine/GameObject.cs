// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation and SendMessage.
// Not Unity's code: written from what the project's scripts call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool isAsset;
        private string goName;

        public override string name { get { return goName; } set { goName = value; } }
        public Transform transform { get; private set; }
        public int layer;

        public GameObject(string name)
        {
            goName = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Register();
        }
        private GameObject(string name, bool register)
        {
            goName = name;
        }

        internal void Register()
        {
            if (!isAsset) FrameLoop.objects.Add(this);
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.Register();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) FrameLoop.Activated(this);
            else if (was && !activeInHierarchy) FrameLoop.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.Attach(this);
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) FrameLoop.Added(b);
            return c;
        }
        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }
        public T[] GetComponents<T>() where T : class
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        private void Collect<T>(List<T> list, bool includeInactive) where T : class
        {
            if (!includeInactive && !active) return;
            list.AddRange(GetComponents<T>());
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.Collect(list, includeInactive);
        }

        /// <summary>Calls the named method on every script of this object, as Unity's SendMessage does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = FrameLoop.FindMethod(c.GetType(), methodName);
                // A message that no script takes is dropped silently here, unlike Unity, whose
                // default RequireReceiver option logs an error.
                if (m == null) continue;
                FrameLoop.Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject Find(string name)
        {
            // A name with '/' is matched as a plain name here, unlike Unity, which reads it as a
            // path through the hierarchy.
            foreach (GameObject go in FrameLoop.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            // No OnDisable comes first, and OnDestroy is called even on a behaviour never awoken,
            // unlike Unity, which disables an enabled, active behaviour before destroying it and
            // calls OnDestroy only on behaviours that were awoken.
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); FrameLoop.Call(mb, "OnDestroy"); }
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            for (int i = transform.childCount - 1; i >= 0; i--) transform.GetChild(i).gameObject.DestroyTree();
            foreach (Component c in components.ToArray()) if (!(c is Transform)) RemoveComponent(c);
            transform.parent = null;
            FrameLoop.objects.Remove(this);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, false);
            clone.active = active;
            clone.layer = layer;
            map[this] = clone;
            foreach (Component c in components)
            {
                Component copy = c is Transform ? new Transform() : (Component)c.ShallowCopy();
                if (copy is MonoBehaviour mb) mb.ResetRuntimeState();
                if (copy is Renderer r) r.material = (Material)r.material.ShallowCopy();
                copy.Attach(clone);
                clone.components.Add(copy);
                map[c] = copy;
                if (copy is Transform t) clone.transform = t;
            }
            clone.transform.CopyLocal(transform);
            clone.transform.SetParentRaw(parent);
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.CloneTree(clone.transform, map);
            return clone;
        }
    }
}
