// Stand-in for the Unity player loop, which the engine runs itself and which has no public API:
// the live objects, the life-cycle calls (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy), coroutines, Invoke, deferred Destroy, Instantiate's cloning, and Engine.Frame, the one
// call by which the host or a test advances frames with a fixed Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Seconds of stand-in time per frame (Time.deltaTime).
        public static float FrameTime = 0.05f;

        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static string ActiveScene = "";
        internal static int FrameCount;
        internal static bool InEndOfFrame;
        internal static readonly List<Func<bool>> PendingWork = new List<Func<bool>>();
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<KeyValuePair<float, Object>> s_Destroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject g) { s_Objects.Add(g); }
        internal static List<GameObject> AllGameObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }
        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.m_Children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }
        static IEnumerable<MonoBehaviour> Behaviours() { return AllGameObjects().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList(); }

        // Runs the [RuntimeInitializeOnLoadMethod] methods of the given assemblies, as the player does at start.
        public static void Start(params Assembly[] assemblies)
        {
            // Every marked method runs once, in reflection order, whatever
            // RuntimeInitializeLoadType its attribute names. Unity instead runs them at separate
            // points around the first scene load, according to that type.
            foreach (MethodInfo m in assemblies.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                m.Invoke(null, null);
        }

        // Advances the given number of frames.
        public static void Frame(int frames = 1)
        {
            for (int i = 0; i < frames; i++) OneFrame();
        }

        /// <summary>
        /// Each frame runs Start, Update, Invoke callbacks, coroutines, LateUpdate and end-of-frame
        /// coroutines, in that order. Unlike Unity's player loop, no FixedUpdate message is sent
        /// and no fixed physics step runs.
        /// </summary>
        static void OneFrame()
        {
            FrameCount++;
            Time.time += FrameTime;
            SceneManagement.SceneManager.LoadPending();
            Input.BeginFrame();
            DateTime deadline = DateTime.Now.AddSeconds(60);
            foreach (Func<bool> done in PendingWork.ToList())
                while (!done() && DateTime.Now < deadline) System.Threading.Thread.Sleep(1);
            PendingWork.RemoveAll(d => d());
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.isActiveAndEnabled && mb.m_Awoken && !mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.isActiveAndEnabled && mb.m_Started && !mb.m_Destroyed) Call(mb, "Update");
            foreach (MonoBehaviour mb in Behaviours())
                foreach (Invocation inv in mb.m_Invokes.Where(v => v.Time <= Time.time).ToList())
                {
                    if (inv.Repeat > 0) inv.Time += inv.Repeat; else mb.m_Invokes.Remove(inv);
                    Call(mb, inv.Method);
                }
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.isActiveAndEnabled && mb.m_Started && !mb.m_Destroyed) Call(mb, "LateUpdate");
            InEndOfFrame = true;
            RunCoroutines(true);
            InEndOfFrame = false;
            foreach (var d in s_Destroys.Where(d => d.Key <= Time.time).ToList()) { s_Destroys.Remove(d); DestroyNow(d.Value); }
            Input.EndFrame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Behaviours())
                foreach (Coroutine c in mb.m_Coroutines.ToList())
                    if (!c.Done && c.Ready(endOfFrame)) c.Advance();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_Methods[(type, name)] = m;
        }

        // Calls a message method (Awake, Update, ...) as the engine does: an exception is logged and the loop goes on.
        internal static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null || m.GetParameters().Length > 0) return;
            try
            {
                object result = m.Invoke(mb, null);
                if (result is IEnumerator routine && mb.isActiveAndEnabled) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed) Call(mb, "OnEnable");
        }

        internal static void HierarchyActivationChanged(GameObject root, bool nowActive)
        {
            foreach (GameObject g in ActiveSubtree(root).ToList())
                foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive) { if (g.activeInHierarchy) Activate(mb); }
                    else
                    {
                        if (mb.m_Awoken && mb.enabled) Call(mb, "OnDisable");
                        foreach (Coroutine c in mb.m_Coroutines.ToList()) c.Stop();
                    }
                }
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.m_Children.ToList())
                if (c.gameObject.m_ActiveSelf)
                    foreach (GameObject d in ActiveSubtree(c.gameObject)) yield return d;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            owner.m_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            s_Destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) HierarchyActivationChanged(go, false);
                foreach (GameObject g in Subtree(go).ToList())
                {
                    foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToList())
                        if (mb.m_Awoken) Call(mb, "OnDestroy");
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform is ignored here without any message. Unity logs an error
                // that the Transform can't be destroyed and that the game object should be
                // destroyed instead.
                if (comp is Transform) return;
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_Awoken && mb.isActiveAndEnabled) Call(mb, "OnDisable");
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                }
                comp.gameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        // Unloads the scene's objects: every root that was not kept with DontDestroyOnLoad.
        internal static void UnloadScene(string next)
        {
            foreach (GameObject g in AllGameObjects().Where(g => g.transform.m_Parent == null && g.m_Scene != DontDestroyScene)) DestroyNow(g);
            ActiveScene = next;
        }

        // Instantiate: clones a game object with its children and components. Fields are copied by
        // Unity's rules (public or [SerializeField], serializable types); references into the cloned
        // hierarchy point at the clones.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<object, object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            root.m_ActiveSelf = false;
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            root.SetActive(source.m_ActiveSelf);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            g.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.m_Components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = g;
                g.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = g.transform;
                g.transform.m_Children.Add(cg.transform);
            }
            return g;
        }

        static readonly Assembly s_Engine = typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t.Assembly == s_Engine || f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference))) yield return f;
                }
        }

        // As Unity's serializer does for a new component: a serialized field that holds no value
        // gets an empty string, array or list, or a new instance of its serializable class.
        internal static void InitSerializedFields(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsArray && t.IsSerializable && t.Assembly != s_Engine && (t.GetConstructor(Type.EmptyTypes) != null || t.Assembly != typeof(object).Assembly))
                {
                    // Like Unity, a class without a parameterless constructor is made without one.
                    object value = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                    InitSerializedFields(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                object value = f.GetValue(from);
                if (TryCopy(value, f.FieldType, map, out object copy)) f.SetValue(to, copy);
            }
        }

        static bool TryCopy(object value, Type declared, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null) return true;
            Type type = value.GetType();
            if (value is Object o) { if (map.TryGetValue(o, out object c)) copy = c; return true; }
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return true;
            if (value is Array array)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) { TryCopy(array.GetValue(i), type.GetElementType(), map, out object e); a.SetValue(e, i); }
                copy = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) { TryCopy(item, type.GetGenericArguments()[0], map, out object e); list.Add(e); }
                copy = list;
                return true;
            }
            if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !(value is IDictionary) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return true;
            }
            // A serializable class with no parameterless constructor is not copied, so the clone's
            // field keeps whatever the clone's constructor set. Unity's serializer copies such a
            // class field by field, as InitSerializedFields also creates one without a
            // constructor.
            return false;
        }

        internal class Invocation { public string Method; public float Time; public float Repeat; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_WaitUntil;
        int m_WaitFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            MethodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
            m_Stack.Push(routine);
        }

        internal void Stop() { Done = true; Owner.m_Coroutines.Remove(this); }

        internal bool Ready(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time >= m_WaitUntil;
                case WaitForSecondsRealtime _: return Time.time >= m_WaitUntil;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine c: return c.Done;
                case AsyncOperation op: return op.isDone;
                default: return Engine.FrameCount > m_WaitFrame;
            }
        }

        internal void Advance()
        {
            while (!Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = current;
                m_WaitFrame = Engine.FrameCount;
                if (current is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                if (current is WaitForSecondsRealtime r) m_WaitUntil = Time.time + r.waitTime;
                if (current is WaitForEndOfFrame && Engine.InEndOfFrame) m_Wait = null;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Nothing in Coroutine.Ready matches this type, so it falls to the default case and resumes in
    /// the next frame's coroutine pass. In Unity it resumes after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        readonly float m_End;
        public WaitForSecondsRealtime(float time) { waitTime = time; m_End = Time.time + time; }
        public override bool keepWaiting { get { return Time.time < m_End; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone = () => true;
        public bool isDone { get { return m_IsDone(); } }
        /// <summary>
        /// Progress is only 0 or 1 here, taken from isDone. Unity reports fractional progress while
        /// loading and stops at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void RaiseCompleted() { completed?.Invoke(this); }
    }
}
