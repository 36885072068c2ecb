// Stand-in for the Unity engine's object model and player loop, written from what src/ and the start call:
// objects with the engine's null rule, game objects with components and a transform hierarchy, the life
// cycle of MonoBehaviour scripts (Awake, Start, Update, coroutines, Invoke) and scene loading, run frame by
// frame on a simulated clock of 60 frames a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object tests false and equals null, as in the engine.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object o) => Engine.doomed.Add(o);

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>The components of type T on active objects, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original as GameObject) as T;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList())
                Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine up to its first yield now, and on from each WaitForSeconds when its time comes.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.At(this, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
        }

        public void Invoke(string methodName, float time) => Engine.At(this, time, () => Engine.Call(this, methodName));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position, localPosition, localScale = Vector3.one, eulerAngles;

        public Transform parent { get; private set; }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>Turns about an axis through point; on the flat screen only the z part of the axis counts.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var a = axis.z * angle;
            double r = a * Math.PI / 180, x = position.x - point.x, y = position.y - point.y;
            position = new Vector3(point.x + (float)(x * Math.Cos(r) - y * Math.Sin(r)), point.y + (float)(x * Math.Sin(r) + y * Math.Cos(r)), position.z);
            eulerAngles.z = ((eulerAngles.z + a) % 360 + 360) % 360;
        }
    }

    /// <summary>
    /// The engine's player loop: the start registers the scenes, loads scene 0 and calls Frame once a frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(MonoBehaviour owner, float at, Action action)> timers = new List<(MonoBehaviour, float, Action)>();
        static readonly List<Action> posted = new List<Action>();
        static bool building;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>A fresh engine, as when the game is launched again; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            doomed.Clear();
            timers.Clear();
            posted.Clear();
            SceneManager.scenes.Clear();
            SceneManager.next = -1;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.Reload();
            quit = false;
        }

        /// <summary>Runs at the start of the next frame: how the stand-in SDKs answer later, as the real ones do.</summary>
        public static void Post(Action action) => posted.Add(action);

        public static void Frame()
        {
            if (SceneManager.next >= 0)
                Load(SceneManager.next);
            var now = posted.ToList();
            posted.Clear();
            now.ForEach(a => a());
            StartNew();
            foreach (var b in Behaviours())
                Call(b, "Update");
            // A timer is due on the frame nearest its time.
            foreach (var t in timers.Where(t => t.at - Time.time < Time.deltaTime / 2).ToList())
            {
                timers.Remove(t);
                if (t.owner)
                    t.action();
            }
            // Scripts made or shown during the frame start before the next one, so they are ready for its input.
            StartNew();
            doomed.ToList().ForEach(Kill);
            doomed.Clear();
            Input.Clear();
            Time.frameCount++;
        }

        static void StartNew()
        {
            foreach (var b in Behaviours().Where(b => !b.started && b && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        internal static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() =>
            Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();

        internal static void At(MonoBehaviour owner, float delay, Action action) => timers.Add((owner, Time.time + delay, action));

        internal static void Call(Component c, string method, params object[] args)
        {
            // Scripts whose object was destroyed or hidden by an earlier script this frame get no more calls.
            if (!c || c is Behaviour b && !b.enabled || !c.gameObject.activeInHierarchy)
                return;
            try
            {
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // The engine logs an exception in a script and goes on with the frame.
                Console.WriteLine(e.InnerException);
            }
        }

        /// <summary>Awakes the scripts of an object that is active in the hierarchy, and of its children.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy)
                return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            g.transform.children.ToList().ForEach(t => Wake(t.gameObject));
        }

        static void Load(int index)
        {
            SceneManager.next = -1;
            objects.Where(g => !g.transform.parent && !g.keep).ToList().ForEach(Kill);
            building = true;
            SceneManager.scenes[index]();
            building = false;
            objects.Where(g => !g.transform.parent).ToList().ForEach(Wake);
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                g.transform.children.ToList().ForEach(t => Kill(t.gameObject));
                g.components.ForEach(k => k.destroyed = true);
                g.transform.destroyed = true;
                g.transform.SetParent(null);
                objects.Remove(g);
            }
        }

        /// <summary>
        /// Copies an object with its children and components; references inside the copy point at the copies,
        /// and each UnityEvent gets a list of its own.
        /// </summary>
        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var n))
                            f.SetValue(c, n);
                        else if (v is UnityEvent e)
                            f.SetValue(c, e.Copy());
                    }
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { activeSelf = g.activeSelf };
            var (from, to) = (g.transform, copy.transform);
            (to.position, to.localPosition, to.localScale, to.eulerAngles) = (from.position, from.localPosition, from.localScale, from.eulerAngles);
            map[g] = copy;
            map[from] = to;
            foreach (var c in g.components)
            {
                var k = (Component)c.Copy();
                k.gameObject = copy;
                if (k is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (var child in from.children)
                Clone(child.gameObject, map).transform.SetParent(to);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes by build index; the start registers them.</summary>
        public static readonly List<Action> scenes = new List<Action>();
        internal static int next = -1;

        /// <summary>
        /// Replaces, once the frame is over, every object not kept by DontDestroyOnLoad with the scene of that
        /// build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
    }
}
