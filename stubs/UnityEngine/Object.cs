// Stand-in for the Unity engine's Object: identity, "destroyed equals null", Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        readonly int instanceId = ++nextInstanceId;
        internal bool isDestroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && IsNull(this));

        public override int GetHashCode() => instanceId;

        /// <summary>
        /// Only the short type name goes in here, as in "Player (GameObject)", while Unity writes
        /// the full name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => (name ?? "") + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Serialization.Instantiate(original, null, false, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Serialization.Instantiate(original, parent, instantiateInWorldSpace, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Serialization.Instantiate(original, null, false, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Serialization.Instantiate(original, parent, false, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>The engine's older name for Destroy.</summary>
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.AllSceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type == typeof(GameObject))
                    found.Add(go);
                else
                    found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.isDestroyed));
            }
            return found.ToArray();
        }
    }
}
