// Stand-in for the Unity engine's object model and player loop: Object, GameObject, Component,
// Transform, MonoBehaviour and UnityPlayer, the host's side (scene start, frames, messages).
// Written from what the scripts call; the real engine is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only GameObjects are torn down at the end of Frame; destroying a component does nothing
        /// here, and no OnDestroy is called, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj) => UnityPlayer.destroyed.Add(obj);

        public static T FindObjectOfType<T>() where T : class =>
            UnityPlayer.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            // References inside the copied hierarchy point to the copies.
            foreach (Object o in map.Values)
                for (Type t = o.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object n))
                            f.SetValue(o, n);
            if (copy.activeInHierarchy)
                UnityPlayer.Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            map[original] = copy;
            copy.components = original.components.Select(c =>
            {
                var k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour b)
                    b.awoken = b.started = false;
                return (Component)(map[c] = k);
            }).ToList();
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            foreach (Transform child in original.transform)
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Only RectTransform is taken from types; any other listed component is not added,
            // unlike Unity.
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            UnityPlayer.roots.Add(transform);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity; only becoming active in the
        /// hierarchy runs Awake and OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                UnityPlayer.Activate(this);
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (component is MonoBehaviour b && activeInHierarchy)
                UnityPlayer.Wake(b);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        // Active objects only; a name with '/' is a path from a root object.
        public static GameObject Find(string name) => UnityPlayer.Active().FirstOrDefault(g => g.name == name || Path(g) == name);

        static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

        public void SendMessage(string methodName, object value = null) => UnityPlayer.Send(new[] { this }, methodName, value);

        public void BroadcastMessage(string methodName, object value = null) => UnityPlayer.Send(UnityPlayer.Tree(this, true), methodName, value);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTransform;

        public void SetParent(Transform p)
        {
            (parent == null ? UnityPlayer.roots : parent.children).Remove(this);
            (p == null ? UnityPlayer.roots : p.children).Add(this);
            parentTransform = p;
        }

        // Finds inactive children too; "a/b" walks down by names.
        public Transform Find(string path) => path.Split('/').Aggregate(this, (t, n) => t?.children.FirstOrDefault(c => c.name == n));

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double wakeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => UnityPlayer.Resume(new Coroutine { routine = routine, owner = this });

        public void Invoke(string methodName, float time) => UnityPlayer.invokes.Add((this, methodName, UnityPlayer.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// What Unity's player does around the scripts: wakes objects, runs frames, delivers messages.
    /// Only the host calls its public members.
    /// </summary>
    public static class UnityPlayer
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static HashSet<Object> destroyed = new HashSet<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        static int frame;
        static bool running;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<Transform> Roots => roots;

        public static void Reset()
        {
            roots.Clear(); destroyed.Clear(); coroutines.Clear(); invokes.Clear();
            time = 0; frame = 0; running = false;
        }

        /// <summary>Starts the scene once every object is wired: Awake and OnEnable of active objects.</summary>
        public static void Start()
        {
            running = true;
            foreach (Transform root in roots.ToList())
                if (root.gameObject.activeSelf)
                    Activate(root.gameObject);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (frame > c.frame && time >= c.wakeAt - 1e-6)
                {
                    coroutines.Remove(c);
                    Guard(() => Resume(c));
                }
            }
            foreach (var i in invokes.Where(i => time >= i.at - 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner != null)
                    Call(i.owner, i.method);
            }
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "LateUpdate");
            foreach (GameObject g in destroyed.OfType<GameObject>().Where(g => !g.destroyed))
            {
                foreach (GameObject x in Tree(g, false))
                    foreach (Object o in x.components.Append<Object>(x))
                        o.destroyed = true;
                (g.transform.parent == null ? roots : g.transform.parent.children).Remove(g.transform);
            }
            destroyed.Clear();
            Input.buttonDown = null;
        }

        internal static Coroutine Resume(Coroutine c)
        {
            if (c.routine.MoveNext())
            {
                // Only a WaitForSeconds delays the next step; any other yielded value resumes on
                // the next frame.
                c.wakeAt = time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
                c.frame = frame;
                coroutines.Add(c);
            }
            return c;
        }

        internal static void Activate(GameObject g)
        {
            if (!running)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                Wake(b);
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!running)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled)
                Call(b, "OnEnable");
        }

        internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly) =>
            new[] { g }.Concat(g.transform.children.ToList().Where(c => !activeOnly || c.gameObject.activeSelf).SelectMany(c => Tree(c.gameObject, activeOnly)));

        internal static IEnumerable<GameObject> Active() => roots.ToList().Where(r => r.gameObject.activeSelf).SelectMany(r => Tree(r.gameObject, true));

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        /// <summary>Every MonoBehaviour of the objects, enabled or not, that has the method.</summary>
        internal static void Send(IEnumerable<GameObject> objects, string method, object value)
        {
            bool found = false;
            foreach (MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                found |= Call(b, method, value);
            if (!found)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // Methods are found by name, private ones too; an exception is logged and the caller goes on.
        static bool Call(MonoBehaviour b, string method, object value = null)
        {
            if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m))
                methods[(b.GetType(), method)] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m != null)
                Guard(() => m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }));
            return m != null;
        }

        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = (e as TargetInvocationException)?.InnerException ?? e;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
