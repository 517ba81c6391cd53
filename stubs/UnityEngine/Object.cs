// Stand-in for the Unity engine: objects, components and the frame loop that runs their scripts.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static readonly List<Object> doomed = new List<Object>();

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object o) { if (o is not null) doomed.Add(o); }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        internal static void DestroyDoomed()
        {
            var list = doomed.ToArray();
            doomed.Clear();
            foreach (var o in list) DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            o.destroyed = true;
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                g.transform.SetParent(null);
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components) { c.destroyed = true; if (c.awake) c.Call("OnDestroy"); }
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c.awake) c.Call("OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// The whole string is matched against names in this stub, while Unity reads a name that
        /// contains '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake and OnEnable run at once when the object is active, else when it is activated.</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (activeSelf) c.Enable();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included in this stub. Unity's GetComponentsInChildren&lt;T&gt;()
        /// leaves out components on inactive objects unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => transform.Walk().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        /// <summary>
        /// Unlike Unity, deactivating here calls no OnDisable, and activating calls OnEnable only
        /// on this object's own components, not on its children's.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) foreach (var c in components.ToArray()) c.Enable();
        }

        /// <summary>Calls the named method, with the value when it takes one, on every component that has it.</summary>
        public void SendMessage(string method, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                if (m == null) continue;
                found = true;
                var ps = m.GetParameters();
                Engine.Guard(() => m.Invoke(c, ps.Length == 0 ? null : new[] { value == null ? null : Convert.ChangeType(value, ps[0].ParameterType) }));
            }
            if (!found) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awake;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Enable()
        {
            if (!awake) { awake = true; Call("Awake"); }
            Call("OnEnable");
        }

        /// <summary>Runs a script's message method (Awake, Start, Update, ...), private ones too, as Unity finds them.</summary>
        internal void Call(string method)
        {
            for (var t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { Engine.Guard(() => m.Invoke(this, null)); return; }
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.SelectMany(c => c.Walk()));
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, then a step a frame once what it yielded is ready.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Step(c);
            Engine.coroutines.Add(c);
            return c;
        }

        public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);

        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == method);
    }

    /// <summary>The engine's loop: the player and the tests run it a frame at a time.</summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        /// <summary>Hands work from another thread to the next frame.</summary>
        internal static void Post(Action a) => posted.Enqueue(a);

        /// <summary>Logs what a script throws, and the frame goes on.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
            }
        }

        internal static void Step(Coroutine c)
        {
            c.done = true;
            Guard(() => c.done = !c.routine.MoveNext());
        }

        static bool Waiting(object y) => y is CustomYieldInstruction c ? c.keepWaiting : y is AsyncOperation a && !a.isDone;

        public static void RunFrame()
        {
            Time.Tick();
            foreach (var g in GameObject.all.ToArray())
                foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    // Only the object's own flag is checked here, so a child of an inactive parent
                    // still gets Start and Update. Unity skips objects that are inactive in the
                    // hierarchy.
                    if (!m || !g.activeSelf) continue;
                    if (!m.started) { m.started = true; m.Call("Start"); }
                    if (m) m.Call("Update");
                }
            foreach (var i in invokes.ToArray())
            {
                if (!i.owner) invokes.Remove(i);
                else if (Time.time >= i.due)
                {
                    if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                    i.owner.Call(i.method);
                }
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !c.owner) coroutines.Remove(c);
                else if (!Waiting(c.routine.Current)) Step(c);
            }
            SceneManagement.SceneManager.Tick();
            while (posted.TryDequeue(out var a)) Guard(a);
            Object.DestroyDoomed();
        }

        /// <summary>Ends the run as quitting does: every object is destroyed and every bundle unloaded.</summary>
        public static void Quit()
        {
            // No OnApplicationQuit or OnDisable runs in this stub. When Unity quits, it calls both
            // before OnDestroy.
            foreach (var g in GameObject.all.ToArray()) Object.DestroyNow(g);
            invokes.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.loading.Clear();
            posted.Clear();
            AssetBundle.open.Clear();
        }
    }
}
