// Stand-in for the Unity engine's GameObject: a named node holding components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        // A prefab or data asset: it and everything under it get no engine messages and are not in the scene.
        internal bool isAsset;
        Transform cachedTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            cachedTransform = new Transform();
            cachedTransform.gameObjectRef = this;
            components.Add(cachedTransform);
            if (!asAsset)
                EngineLoop.AddRoot(this);
        }

        public GameObject gameObject => this;

        public Transform transform => cachedTransform;

        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag not defined in the
        /// project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string value) => tag == value;

        public bool activeSelf => activeSelfValue;

        /// <summary>True for prefab and data-asset objects, which are not in the scene.</summary>
        internal bool IsAssetTree
        {
            get
            {
                var root = cachedTransform;
                while (root.parentTransform != null)
                    root = root.parentTransform;
                return root.gameObjectRef.isAsset;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !activeSelfValue)
                    return false;
                var parent = cachedTransform.parentTransform;
                return parent == null ? !isAsset : parent.gameObjectRef.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || isDestroyed)
                return;
            activeSelfValue = value;
            EngineLoop.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
                return transform;
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObjectRef = this;
            components.Add(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));

        public Component GetComponent(string typeName) => components.FirstOrDefault(c => !c.isDestroyed && c.GetType().Name == typeName);

        public T[] GetComponents<T>() => components.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) => components.Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            CollectInChildren(this, type, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.IsAssetTree)
                return;
            if (!includeInactive && !go.activeSelfValue)
                return;
            result.AddRange(go.GetComponents(type));
            foreach (var child in go.transform.children.ToArray())
                CollectInChildren(child.gameObjectRef, type, includeInactive, result);
        }

        /// <summary>
        /// This passes true, so inactive parents are searched too; Unity's parameterless
        /// GetComponentInParent returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>() => GetComponentsInParent<T>(true).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parentTransform)
                if (includeInactive || t.gameObjectRef.activeInHierarchy || t.gameObjectRef.IsAssetTree)
                    result.AddRange(t.gameObjectRef.GetComponents<T>());
            return result.ToArray();
        }

        /// <summary>
        /// The message is sent even when the object is inactive, and nothing is reported when no
        /// component has the method. Unity skips inactive objects and, by default, logs an error
        /// when a message finds no receiver.
        /// </summary>
        public void SendMessage(string methodName) => EngineLoop.SendMessage(this, methodName);

        /// <summary>Finds an active object by name, or by path from a root when the name holds '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (var root in EngineLoop.Roots())
            {
                if (name.Contains('/'))
                {
                    var path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (slash < 0 ? root.name == path : root.name == path.Substring(0, slash))
                    {
                        var found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                            return found.gameObject;
                    }
                    continue;
                }
                var match = FindByName(root.transform, name);
                if (match != null)
                    return match.gameObject;
            }
            return null;
        }

        static Transform FindByName(Transform t, string name)
        {
            if (!t.gameObjectRef.activeInHierarchy)
                return null;
            if (t.name == name)
                return t;
            foreach (var child in t.children.ToArray())
            {
                var found = FindByName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
