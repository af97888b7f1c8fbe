// Stand-in for the Unity engine's serializer: which fields are serialized, Instantiate's copy of an
// object tree (references inside the tree point at the copies), and the values an unassigned field
// gets when its component wakes, in place of the scene file's inspector values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static readonly Type[] engineBases =
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
                list.InsertRange(0, t.GetFields(EngineLoop.AnyInstance | BindingFlags.DeclaredOnly).Where(IsSerialized));
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && IsSerializableType(f.FieldType);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t))
                return true;
            var element = ElementType(t);
            if (element != null)
                return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(element) == null && IsSerializableType(element);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t.IsPointer)
                return false;
            return t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        internal static object CreateObject(Type t)
        {
            if (t.IsValueType || t.GetConstructor(EngineLoop.AnyInstance, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>What Unity's serializer gives a field with no value: "" for strings, empty lists and arrays, new objects.</summary>
        internal static object DefaultValue(Type t)
        {
            if (t == typeof(string))
                return "";
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t))
                return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t))
                return null;
            var value = CreateObject(t);
            FillDefaults(value);
            return value;
        }

        internal static void FillDefaults(object target)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var t = f.FieldType;
                if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t))
                    continue;
                var value = f.GetValue(target);
                if (value == null)
                    f.SetValue(target, DefaultValue(t));
                else if (!(value is string) && ElementType(t) == null && !t.IsValueType)
                    FillDefaults(value);
            }
        }

        /// <summary>
        /// Before a component wakes: strings, lists and nested objects get their defaults, and each unassigned
        /// component or object reference gets one of that type on the object (not the component itself) or its
        /// parents, else a blank child object named after the field.
        /// </summary>
        internal static void FillUnassigned(MonoBehaviour b)
        {
            // Unity leaves an unassigned object reference null when a component wakes; this stub
            // instead fills it, either with a matching component on the object or its parents, or
            // with a new placeholder child object. Code that checks such a field for null will
            // therefore see a value here.
            FillDefaults(b);
            foreach (var f in SerializedFields(b.GetType()))
            {
                var t = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(t) || !ReferenceEquals(f.GetValue(b), null))
                    continue;
                if (t == typeof(GameObject))
                    f.SetValue(b, Placeholder(b, f.Name));
                else if (t == typeof(Transform))
                    f.SetValue(b, Placeholder(b, f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    Component found = null;
                    for (var tr = b.transform; tr != null && found == null; tr = tr.parent)
                        found = tr.gameObject.GetComponents(t).FirstOrDefault(c => c != b);
                    if (found == null && !t.IsAbstract && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component))
                        found = Placeholder(b, f.Name).AddComponent(t);
                    f.SetValue(b, found);
                }
            }
        }

        static GameObject Placeholder(Component owner, string name)
        {
            var go = new GameObject(name, true);
            go.isAsset = false;
            go.transform.parentTransform = owner.transform;
            owner.transform.children.Add(go.transform);
            return go;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)CreateObject(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                ScriptableObject.Wake(copy);
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = new GameObject(source.name + "(Clone)", true);
            CloneNode(source, root, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            Vector3 worldPosition = source.transform.position;
            Quaternion worldRotation = source.transform.rotation;
            root.isAsset = false;
            if (parent != null)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            else
            {
                EngineLoop.AddRoot(root);
            }
            if (placed)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            else if (worldStays && parent != null)
            {
                root.transform.rotation = worldRotation;
                root.transform.position = worldPosition;
            }
            EngineLoop.RefreshActivation(root);
            return map[original];
        }

        static void CloneNode(GameObject source, GameObject copy, Dictionary<Object, Object> map)
        {
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                    continue;
                var nc = (Component)CreateObject(c.GetType());
                nc.gameObjectRef = copy;
                if (c is Behaviour b)
                    ((Behaviour)nc).enabledValue = b.enabledValue;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = new GameObject(child.name, true);
                childCopy.isAsset = false;
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
                CloneNode(child.gameObject, childCopy, map);
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(target, Clone(f.GetValue(source), map));
        }

        static object Clone(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(Clone(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when IsList(value.GetType()):
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        listCopy.Add(Clone(item, map));
                    return listCopy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
                return value;
            // The copy keeps the runtime type of the value and copies the fields of that type.
            // Unity copies a plain field by its declared type, unless the field is marked
            // SerializeReference, so a derived object held in a base-typed field comes back as the
            // base type there but keeps its derived type here.
            var copy = CreateObject(type);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
