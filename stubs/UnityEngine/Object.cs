// Stand-in for the Unity engine (UnityEngine.Object): names and Instantiate. Not Unity's code:
// written from what the project's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objName;

        public virtual string name
        {
            get { return this is Component c ? c.gameObject.name : objName; }
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }

        public override string ToString() { return name; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        /// <summary>Clones a GameObject (or a component's GameObject) with its children; Awake runs on the clone.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(null, map);
            clone.name = source.name + "(Clone)";
            clone.Register();
            FrameLoop.Activated(clone);
            return map[original];
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    }
}
