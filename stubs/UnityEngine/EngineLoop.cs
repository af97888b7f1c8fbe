// Stand-in for the Unity engine's player loop (not part of Unity's API): the scene's root objects,
// the engine messages in Unity's order, coroutines and delayed Destroy. The start and the
// tests drive it with Step; nothing else in the game calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> liveSet = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every exception an engine message or coroutine threw (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Raised after each frame, once LateUpdate, OnGUI and the end-of-frame work are done.</summary>
        public static event Action FrameEnded;

        public static bool IsQuitRequested { get; internal set; }

        /// <summary>Runs one frame of the given length in unscaled seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            int frame = Time.frameCount;

            foreach (var b in Snapshot())
            {
                if (!b.startCalled && b.onEnableCalled && IsLive(b))
                {
                    b.startCalled = true;
                    var result = Send(b, "Start");
                    if (result is IEnumerator routine && b.gameObject.activeInHierarchy)
                        StartCoroutine(b, routine);
                }
            }
            // No FixedUpdate is sent anywhere in this loop, while Unity calls it at its fixed
            // timestep.
            foreach (var b in Snapshot())
                if (b.startCalled && b.onEnableCalled && IsLive(b))
                    Send(b, "Update");

            ResumeCoroutines(frame, false);

            foreach (var b in Snapshot())
                if (b.startCalled && b.onEnableCalled && IsLive(b))
                    Send(b, "LateUpdate");
            GUI.BeginFrame();
            // OnGUI is sent once per frame, and GUI.Button answers from the presses queued with
            // GUI.Press. Unity calls OnGUI at least twice per frame, for layout and repaint, and
            // again for each input event.
            foreach (var b in Snapshot())
                if (b.onEnableCalled && IsLive(b))
                    Send(b, "OnGUI");

            ResumeCoroutines(frame, true);
            ProcessDestroyQueue();
            Input.EndFrame();
            FrameEnded?.Invoke();
        }

        /// <summary>Runs frames of the given step until the given time has passed.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step)
                Step(Math.Min(step, seconds - t));
        }

        /// <summary>The engine's pause message: the game going to the background and coming back.</summary>
        public static void SetApplicationPause(bool paused)
        {
            foreach (var b in Snapshot())
                if (IsLive(b) && b.awakeCalled)
                    Send(b, "OnApplicationPause", paused);
            foreach (var b in Snapshot())
                if (IsLive(b) && b.awakeCalled)
                    Send(b, "OnApplicationFocus", !paused);
            Application.RaiseFocusChanged(!paused);
        }

        /// <summary>The engine's quit: OnApplicationQuit, then the prefs are written.</summary>
        public static void Quit()
        {
            // Unlike Unity's quit, the scene stays in place: no OnDisable or OnDestroy follows
            // OnApplicationQuit.
            foreach (var b in Snapshot())
                if (IsLive(b) && b.awakeCalled)
                    Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            IsQuitRequested = true;
        }

        /// <summary>Destroys the whole scene and starts time again (tests).</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
                DestroyNow(root);
            roots.Clear();
            live.Clear();
            liveSet.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            FrameEnded = null;
            IsQuitRequested = false;
            Time.ResetClock();
            Input.EndFrame();
            GUI.Clear();
        }

        /// <summary>Makes a prefab: an object outside the scene that gets no engine messages until instantiated.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public static IEnumerable<GameObject> Roots() => roots.Where(r => !r.isDestroyed).ToArray();

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<Transform>(Roots().Reverse().Select(r => r.transform));
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObjectRef;
                for (int i = t.children.Count - 1; i >= 0; i--)
                    stack.Push(t.children[i]);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        static List<MonoBehaviour> Snapshot() => live.ToList();

        static bool IsLive(MonoBehaviour b) => !b.isDestroyed && b.gameObjectRef.activeInHierarchy;

        static void Register(MonoBehaviour b)
        {
            if (liveSet.Add(b))
                live.Add(b);
        }

        static void Unregister(MonoBehaviour b)
        {
            if (liveSet.Remove(b))
                live.Remove(b);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b && c.gameObjectRef.activeInHierarchy)
                UpdateState(b);
        }

        /// <summary>Calls Awake/OnEnable or OnDisable on everything under the object whose state changed.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (go.isDestroyed)
                return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.isDestroyed && b.gameObjectRef == go)
                    UpdateState(b);
            foreach (var child in go.transform.children.ToArray())
                RefreshActivation(child.gameObjectRef);
        }

        internal static void RefreshEnabled(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour b && b.awakeCalled && IsLive(b))
                UpdateState(b);
        }

        static void UpdateState(MonoBehaviour b)
        {
            if (b.gameObjectRef.activeInHierarchy)
            {
                Register(b);
                if (!b.awakeCalled)
                {
                    b.awakeCalled = true;
                    Serialization.FillUnassigned(b);
                    Send(b, "Awake");
                }
                if (b.enabledValue && !b.onEnableCalled && IsLive(b))
                {
                    b.onEnableCalled = true;
                    Send(b, "OnEnable");
                }
                else if (!b.enabledValue && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Send(b, "OnDisable");
                }
            }
            else if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                StopAllCoroutines(b);
                Send(b, "OnDisable");
            }
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = FindMessage(b.GetType(), message, args.Length);
            if (method == null)
                return null;
            return Call(b, method, method.GetParameters().Length == 0 ? null : args);
        }

        static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name + "/" + argCount);
            if (messages.TryGetValue(key, out var found))
                return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition
                        && (m.GetParameters().Length == argCount || m.GetParameters().Length == 0));
                if (found != null)
                    break;
            }
            messages[key] = found;
            return found;
        }

        internal static void SendMessage(GameObject go, string name)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.isDestroyed)
                    Send(b, name);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object target, float delay) => destroyQueue.Add((target, Time.time + delay));

        static void ProcessDestroyQueue()
        {
            var due = destroyQueue.Where(d => d.time <= Time.time + 1e-6f).ToList();
            foreach (var d in due)
                destroyQueue.Remove(d);
            foreach (var d in due)
                if (d.target)
                    DestroyNow(d.target);
        }

        internal static void DestroyNow(Object target)
        {
            if (target is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go.transform, all);
                var behaviours = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.isDestroyed).ToList();
                foreach (var b in behaviours)
                    if (b.onEnableCalled)
                    {
                        b.onEnableCalled = false;
                        Send(b, "OnDisable");
                    }
                foreach (var b in behaviours)
                    if (b.awakeCalled)
                        Send(b, "OnDestroy");
                foreach (var b in behaviours)
                    Forget(b);
                var parent = go.transform.parentTransform;
                if (parent != null)
                    parent.children.Remove(go.transform);
                else
                    roots.Remove(go);
                foreach (var g in all)
                {
                    foreach (var c in g.components)
                        c.isDestroyed = true;
                    g.isDestroyed = true;
                }
            }
            else if (target is Transform t)
            {
                DestroyNow(t.gameObjectRef);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnableCalled)
                    {
                        b.onEnableCalled = false;
                        Send(b, "OnDisable");
                    }
                    if (b.awakeCalled)
                        Send(b, "OnDestroy");
                    Forget(b);
                }
                c.gameObjectRef?.components.Remove(c);
                c.isDestroyed = true;
            }
            else
            {
                target.isDestroyed = true;
            }
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObjectRef);
            foreach (var child in t.children)
                Collect(child, all);
        }

        static void Forget(MonoBehaviour b)
        {
            Unregister(b);
            StopAllCoroutines(b);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            co.stepFrame = Time.frameCount;
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(co);
                    return;
                }
                if (co.finished)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                var instruction = top.Current;
                if (instruction is IEnumerator nested && !(instruction is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = instruction;
                if (instruction is WaitForSeconds wait)
                    co.resumeTime = Time.time + wait.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
        }

        static bool IsReady(Coroutine co, bool endOfFrame)
        {
            var w = co.waitingFor;
            if (w is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= co.resumeTime - 1e-6f;
            if (w is Coroutine other)
                return other.finished;
            if (w is CustomYieldInstruction custom)
                return !custom.keepWaiting;
            return true;
        }

        static void ResumeCoroutines(int frame, bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.finished || co.stepFrame == frame && !(co.waitingFor is WaitForEndOfFrame) || !IsReady(co, endOfFrame))
                    continue;
                co.stepFrame = frame;
                co.waitingFor = null;
                Advance(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && c == co)
                    Finish(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner)
                    Finish(c);
        }
    }
}
