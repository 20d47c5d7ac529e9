// Stand-in for the Unity engine (UnityEngine): objects, components, messages and the frame loop,
// written from what the game's scripts call. Engine is this stand-in's own host side: it builds
// scenes and prefabs, runs frames and prints what is visible.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool dead;
        internal virtual bool Alive => !dead;

        // A destroyed object equals null, as in the engine.
        static bool Same(Object a, Object b) => (a ? b && ReferenceEquals(a, b) : !b);
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => o is not null && o.Alive;

        /// <summary>
        /// Only a GameObject can be copied here, in both overloads: passing a component fails the
        /// cast, whereas Unity clones the component's object and returns the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone((GameObject)(Object)original, false);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation.Equals(default(Quaternion)) ? Quaternion.identity : rotation;
            Engine.Wake(copy);
            return (T)(Object)copy;
        }
        /// <summary>
        /// The cast to GameObject makes destroying a single component fail here, whereas Unity
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy((GameObject)obj, t);
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;
        public static Object FindObjectOfType(Type type) => Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, kept, asset, doomed;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            // Activation only sends Awake to components not yet woken; no OnEnable or OnDisable is
            // sent, unlike Unity.
            active = value;
            Engine.Wake(this);
        }
        internal T Attach<T>(T component) where T : Component
        {
            component.owner = this;
            components.Add(component);
            return component;
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Wake(this);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches inactive children too, after the object itself; Unity's default search skips
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Nothing is reported when no component has the method, whereas Unity by default logs an
        /// error when no receiver is found.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value)
        {
            for (Transform t = transform; t is not null; t = t.parent)
                foreach (Component c in t.gameObject.components.ToArray())
                    Engine.Send(c, methodName, value);
        }
        /// <summary>
        /// Matches the whole name only; Unity also accepts a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal override bool Alive => owner.Alive;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public void SendMessageUpwards(string methodName, object value) => owner.SendMessageUpwards(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.clock + time, rate = repeatRate });
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform root => parent is null ? this : parent.root;
        public Vector3 position
        {
            // Parent scale is not applied, so a child of a scaled object keeps its unscaled
            // offset, whereas Unity multiplies localPosition by the parent's scale.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.Euler(0, 0, MathF.Atan2(value.y, value.x) * 180 / MathF.PI);
        }
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        public void SetParent(Transform p)
        {
            // Keeps localPosition, so the world position changes, and leaves the old parent's
            // children list as it was; Unity's SetParent keeps the world position and removes the
            // child from its old parent.
            parent = p;
            p.children.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public string method; public double due; public float rate; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double due; public int frame; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Routine> routines = new List<Routine>();
        static List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        static int frame;
        internal static double clock;
        public static double unscaled;
        public static bool quit;
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // A new world: everything that lived is destroyed, time, input and random start again.
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            timers.Clear();
            routines.Clear();
            destroys.Clear();
            scenes.Clear();
            SceneManager.Reset();
            Physics2D.touching.Clear();
            Input.held = Input.last = new Dictionary<string, float>();
            Random.generator = new System.Random(1);
            clock = unscaled = frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
        }

        // Builds an asset: it gets no messages, Instantiate makes live copies of it.
        public static GameObject Prefab(Action<GameObject> build, string name)
        {
            building = true;
            var prefab = new GameObject(name);
            build(prefab);
            building = false;
            foreach (Transform t in Hierarchy(prefab.transform))
            {
                t.gameObject.asset = true;
                objects.Remove(t.gameObject);
            }
            return prefab;
        }

        // Sets fields the way a scene file does, private serialized ones too: name, value, name, value...
        public static T Set<T>(T target, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                    t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(target, pairs[i + 1]);
            return target;
        }

        public static void Load(string scene)
        {
            SceneManager.pending = null;
            objects.Where(g => !g.transform.root.gameObject.kept).ToList().ForEach(Kill);
            SceneManager.active = scene;
            building = true;
            // A name with no builder throws KeyNotFoundException here; Unity logs an error for a
            // scene missing from the build and loads nothing.
            scenes[scene]();
            building = false;
            objects.ToList().ForEach(Wake);
            SceneManager.Changed();
        }

        // Runs frames for the given unscaled seconds, at least one, holding the given input.
        public static void Run(double seconds, Dictionary<string, float> input)
        {
            Input.held = input;
            double end = unscaled + seconds - 1e-6;
            do
                Frame();
            while (unscaled < end && !quit);
        }

        static void Frame()
        {
            frame++;
            unscaled += Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.awoken && b.enabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Broadcast("Update");
            foreach (Timer t in timers.ToArray())
                while (timers.Contains(t) && clock >= t.due - 1e-6)
                {
                    t.due += t.rate;
                    if (t.owner.Alive)
                        Send(t.owner, t.method);
                    else
                        timers.Remove(t);
                }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner.Alive || !r.owner.gameObject.activeInHierarchy || r.owner.gameObject.doomed)
                    routines.Remove(r);
                else if (routines.Contains(r) && r.frame < frame && clock >= r.due - 1e-6)
                    Step(r);
            }
            Broadcast("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (clock >= d.due - 1e-6)
                {
                    destroys.Remove(d);
                    Kill(d.obj);
                }
            if (SceneManager.pending != null)
                Load(SceneManager.pending);
            Input.last = Input.held;
        }

        // Prints the camera, then every visible text, sprite and aim line.
        public static void Screen()
        {
            Camera cam = Camera.main;
            Console.WriteLine($"-- {unscaled:F2}s {SceneManager.active} camera {(cam ? ((Vector2)cam.transform.position).ToString() : "none")}");
            foreach (GameObject g in objects.Where(g => g.activeInHierarchy))
                foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => b.enabled))
                {
                    string owner = g.transform.root.gameObject.name;
                    if (b is TMP_Text text)
                        Console.WriteLine("text: " + text.text?.Replace("\n", " / "));
                    else if (b is SpriteRenderer sprite)
                        Console.WriteLine($"sprite: {owner} {(Vector2)g.transform.position} {sprite.color}");
                    else if (b is LineRenderer)
                        Console.WriteLine($"line: {owner} right {(Vector2)g.transform.right}");
                }
        }

        internal static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy && !g.doomed).SelectMany(g => g.components.OfType<T>()).ToList();

        static IEnumerable<Transform> Hierarchy(Transform t) => t.children.ToList().SelectMany(Hierarchy).Prepend(t);

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && b.enabled && !b.gameObject.doomed)
                    Send(b, message);
        }

        internal static MethodInfo Method(Type type, string name, int arguments)
        {
            if (!methods.TryGetValue((type, name, arguments), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
                methods[(type, name, arguments)] = found;
            }
            return found;
        }

        // Calls a message by name if the component has it; an exception is logged and play goes on.
        internal static void Send(Component target, string message, params object[] arguments)
        {
            try
            {
                Method(target.GetType(), message, arguments.Length)?.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
            }
        }

        internal static void Error(Exception e) => Console.WriteLine($"error: {e.GetType().Name}: {e.Message}");

        internal static void Wake(GameObject g)
        {
            if (building || g.asset || !g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (Transform child in g.transform.children.ToArray())
                Wake(child.gameObject);
        }

        // Copies a hierarchy with its serialized fields; references into it point at the copy.
        internal static GameObject Clone(GameObject original, bool wake = true)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            object value = f.GetValue(pair.Key);
                            // A field holding a list or array keeps the same instance in the copy;
                            // Unity gives the clone its own copy of serialized lists and arrays.
                            f.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                        }
            if (wake)
                Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            if (parent is not null)
                copy.transform.SetParent(parent);
            foreach (Component c in original.components)
                map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void Destroy(GameObject g, float delay)
        {
            if (delay <= 0)
                foreach (Transform t in Hierarchy(g.transform))
                    t.gameObject.doomed = true;
            destroys.Add((g, clock + delay));
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent, unlike Unity; the dead object's timers and
        /// routines are dropped later, when Frame finds their owner dead.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.transform.parent?.children.Remove(g.transform);
            foreach (Transform t in Hierarchy(g.transform))
            {
                t.gameObject.dead = true;
                objects.Remove(t.gameObject);
            }
        }

        internal static void Step(Routine r)
        {
            r.frame = frame;
            if (!routines.Contains(r))
                routines.Add(r);
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Error(e);
                more = false;
            }
            if (more)
                r.due = clock + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            else
                routines.Remove(r);
        }
    }
}
