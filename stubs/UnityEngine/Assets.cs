// Stand-in for the Unity engine's assets: ScriptableObject, TextAsset, Resources.Load and JsonUtility.
// Data assets ship with the game as plain JSON files in its Resources folder; JsonUtility fills public
// and [SerializeField] fields (lists, nested [Serializable] objects, enums by name or number). A field
// holding an engine object takes a resource path (a string) or, for components and objects, the object
// itself written inline: {"$type": "SubClass", "name": "...", fields...} makes a prefab of that component.
// In a prefab file, "./child/path" is an object of the prefab under the object holding the component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serialization.CreateObject(type);
            so.name = "";
            Wake(so);
            return so;
        }

        internal static void Wake(ScriptableObject so)
        {
            Serialization.FillDefaults(so);
            foreach (var message in new[] { "Awake", "OnEnable" })
                for (var t = so.GetType(); t != typeof(ScriptableObject); t = t.BaseType)
                {
                    var m = t.GetMethod(message, EngineLoop.AnyInstance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        m.Invoke(so, null);
                        break;
                    }
                }
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text => content;
        /// <summary>
        /// Re-encodes the text as UTF-8, so a binary .bytes file, already decoded by
        /// File.ReadAllText, does not come back byte for byte, unlike Unity, which gives a .bytes
        /// asset's raw content.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(content);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Where the game's Resources folder is (stand-in setting; beside the program by default).</summary>
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out var cached) && cached)
                return cached;
            var file = new[] { ".json", ".txt", ".bytes", "" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            if (file == null)
                return null;
            var text = File.ReadAllText(file);
            Object result;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = (ScriptableObject)Serialization.CreateObject(type);
                JsonUtility.FromJsonOverwrite(text, so);
                so.name = Path.GetFileName(path);
                ScriptableObject.Wake(so);
                result = so;
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                using var doc = JsonDocument.Parse(text);
                // A whole prefab (with its "components") for either type; else one component's fields.
                bool isPrefab = type == typeof(GameObject) || doc.RootElement.TryGetProperty("components", out _);
                var go = JsonUtility.ReadGameObject(doc.RootElement, Path.GetFileName(path), isPrefab ? null : type);
                result = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else
            {
                // Any other requested type, a texture or audio clip included, gets a TextAsset of
                // the file's text, so Load<T> returns null for such a T, unlike Unity, which loads
                // the asset of the type asked for.
                result = new TextAsset(text) { name = Path.GetFileName(path) };
            }
            loaded[key] = result;
            return result;
        }

        /// <summary>No art is loaded here, and the data assets stay in use: there is nothing to unload.</summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class JsonUtility
    {
        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        static GameObject readingObject;

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Accepts any type, ScriptableObject types included, unlike Unity, whose
        /// JsonUtility.FromJson throws for MonoBehaviour and ScriptableObject types and leaves them
        /// to FromJsonOverwrite.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            var target = Serialization.CreateObject(type);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            ReadInto(objectToOverwrite, doc.RootElement);
        }

        internal static void ReadInto(object target, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object)
                throw new ArgumentException("JSON object expected for " + target.GetType().Name);
            var fields = Serialization.SerializedFields(target.GetType());
            foreach (var p in e.EnumerateObject())
            {
                var f = fields.FirstOrDefault(x => x.Name == p.Name || x.Name == "<" + p.Name + ">k__BackingField");
                if (f != null)
                    f.SetValue(target, Read(f.FieldType, p.Value, f.GetValue(target)));
            }
        }

        static object Read(Type t, JsonElement e, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return e.GetString();
            // An enum may be written by name, in any case, or by number, unlike Unity's
            // JsonUtility, which reads enums as numbers only.
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetInt32() != 0;
            if (t.IsPrimitive)
                return Convert.ChangeType(e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            var element = Serialization.ElementType(t);
            if (element != null)
            {
                var items = e.EnumerateArray().Select(x => Read(element, x, null)).ToList();
                if (t.IsArray)
                {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items)
                    list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
                return ReadObjectReference(t, e);
            var target = existing ?? Serialization.CreateObject(t);
            ReadInto(target, e);
            return target;
        }

        /// <summary>
        /// Unity's JsonUtility holds engine object references as instance IDs; here a string is
        /// loaded as a resource, and an inline object becomes a new object, except that an inline
        /// object of an engine type that is not a ScriptableObject, GameObject or Component gives
        /// null.
        /// </summary>
        static object ReadObjectReference(Type t, JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.String && readingObject != null && e.GetString().StartsWith("./"))
            {
                var found = readingObject.transform.Find(e.GetString().Substring(2));
                return found == null ? null : t == typeof(GameObject) ? found.gameObject : t == typeof(Transform) ? found : (object)found.GetComponent(t);
            }
            if (e.ValueKind == JsonValueKind.String)
                return Resources.Load(e.GetString(), t);
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var so = (ScriptableObject)Serialization.CreateObject(FindType(e, t));
                ReadInto(so, e);
                ScriptableObject.Wake(so);
                return so;
            }
            if (t == typeof(GameObject))
                return ReadGameObject(e, null, null);
            if (typeof(Component).IsAssignableFrom(t))
            {
                var type = FindType(e, t);
                return ReadGameObject(e, null, type).GetComponent(type);
            }
            return null;
        }

        /// <summary>
        /// A prefab from JSON: {"name", "active", "components": [...], "children": [...]}, or, when componentType
        /// is given, one component's fields with its object's name beside them.
        /// </summary>
        internal static GameObject ReadGameObject(JsonElement e, string defaultName, Type componentType)
        {
            var name = e.TryGetProperty("name", out var n) ? n.GetString() : defaultName ?? componentType?.Name ?? "GameObject";
            var go = EngineLoop.CreatePrefab(name);
            ReadGameObjectBody(go, e, componentType);
            return go;
        }

        static void ReadGameObjectBody(GameObject go, JsonElement e, Type componentType)
        {
            if (e.TryGetProperty("active", out var active))
                go.activeSelfValue = active.GetBoolean();
            if (componentType != null)
            {
                ReadInto(go.AddComponent(componentType), e);
                return;
            }
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                {
                    var childGo = new GameObject(child.TryGetProperty("name", out var cn) ? cn.GetString() : "GameObject", true);
                    childGo.isAsset = false;
                    childGo.transform.parentTransform = go.transform;
                    go.transform.children.Add(childGo.transform);
                    ReadGameObjectBody(childGo, child, null);
                }
            if (e.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateArray())
                {
                    var outer = readingObject;
                    readingObject = go;
                    ReadInto(go.AddComponent(FindType(c, typeof(Component))), c);
                    readingObject = outer;
                }
        }

        static Type FindType(JsonElement e, Type declared)
        {
            if (!e.TryGetProperty("$type", out var typeName))
                return declared;
            var name = typeName.GetString();
            if (!typesByName.TryGetValue(name, out var type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                    .FirstOrDefault(x => x.FullName == name || x.Name == name && declared.IsAssignableFrom(x));
                typesByName[name] = type ?? throw new ArgumentException("unknown type " + name);
            }
            return type;
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
