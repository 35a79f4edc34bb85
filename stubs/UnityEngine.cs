// Stand-in for the Unity runtime (UnityEngine and its UI, SceneManagement and SocialPlatforms parts): a headless
// engine with only the members the scripts call, plus the frame loop that the player drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool gone => false;

        static bool Missing(Object o) => o is null || o.gone;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => Missing(a) || Missing(b) ? Missing(a) && Missing(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Engine.Active<Component>().Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        // Copies the object with its children and components; fields that point inside the original point at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (Component component in copies.Values.OfType<Component>())
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                            field.SetValue(component, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.local = original.transform.local;
            copy.transform.angle = original.transform.angle;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                Component clone = component.Clone();
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, destroyed;

        internal override bool gone => destroyed;

        // A prefab is made outside the scene (inScene false): it is never found, started or updated.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene)
                Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only flips the flag: unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Unity calls Awake on a new component at once. Here Awake is never sent, and Start waits
        /// for the next StartAll.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool gone => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Fires even while disabled or inactive; never after the object is destroyed or its scene unloaded.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    // Only the z angle is kept: a child follows its parent's position and z rotation.
    public class Transform : Component
    {
        internal Vector3 local;
        internal float angle;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        float worldAngle => angle + (parent is null ? 0 : parent.worldAngle);

        public Vector3 position
        {
            get => parent is null ? local : parent.position + Turn(local, parent.worldAngle);
            set => local = parent is null ? value : Turn(value - parent.position, -parent.worldAngle);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, worldAngle);
            set => angle = value.angle - (parent is null ? 0 : parent.worldAngle);
        }

        public void Translate(Vector3 translation) => position += Turn(translation, worldAngle);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 up => new Vector2(0, 1);

        public void Normalize()
        {
            float length = (float)Math.Sqrt(x * x + y * y);
            if (length > 0) { x /= length; y /= length; }
        }

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        // The z angle in degrees: the only one that matters in 2D.
        public float angle;

        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, where Unity's varies from frame to frame. Time.time is therefore frame
        /// × 0.02, for example 1.0 at frame 50.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public static class Input
    {
        internal static bool tapped;

        /// <summary>
        /// Sees only the left button, and a tap set by the player lasts exactly one frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
    }

    /// <summary>
    /// No gravity or forces, unlike a default Unity body: it moves only by its set velocity,
    /// applied after Update each frame.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// Every collider is an unrotated box, and isTrigger is not checked. Unity sends
    /// OnTriggerEnter2D only when one of the pair is a trigger.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // Boxes touch when twice the centre distance is below the summed sizes on both axes. A
            // 0.2×1 pen at (0, 0) and a 1×1 balloon at (0.5, 0) give 1.0 < 1.2, so they touch.
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    // Kept in a plain text file, one key=value a line, so values survive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void Load(string path)
        {
            file = path;
            values = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        /// <summary>
        /// Rewrites the whole file on every call, while Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;

        public static SocialPlatforms.ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    // The frame loop, run by the player one frame at a time.
    public static class Engine
    {
        public static string scene;
        internal static int frame;
        internal static string loading;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Reset()
        {
            Unload();
            frame = 0;
            loading = scene = null;
        }

        /// <summary>
        /// Unlike Unity, where physics and trigger messages come before Update, a frame here runs
        /// Start, Update, movement, triggers, due Invokes, destroys and then a queued scene load.
        /// </summary>
        public static void Frame()
        {
            frame++;
            StartAll();
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, "Update");
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
                body.transform.position += body.velocity * Time.deltaTime;
            Triggers();
            // The list is searched again after each call, so an Invoke queued with zero delay by a
            // running call also fires in this frame.
            for (int i; (i = invokes.FindIndex(c => c.time <= Time.time + 0.001f)) >= 0;)
            {
                var call = invokes[i];
                invokes.RemoveAt(i);
                if (call.behaviour != null)
                    Send(call.behaviour, call.method);
            }
            doomed.ForEach(Remove);
            doomed.Clear();
            Input.tapped = false;
            if (loading != null)
            {
                Unload();
                scene = loading;
                loading = null;
                Console.WriteLine("scene " + scene);
                SceneManagement.SceneManager.scenes[scene]();
                StartAll();
            }
        }

        internal static T[] Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        // Start runs once, in the order the objects were created, also for those created or activated meanwhile.
        static void StartAll()
        {
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour b in Active<MonoBehaviour>())
                    if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                    {
                        b.started = more = true;
                        Send(b, "Start");
                    }
            }
        }

        // Pairs of colliders that begin to overlap, of which one at least has a Rigidbody2D.
        static void Triggers()
        {
            var colliders = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if ((pair.Item1.GetComponent<Rigidbody2D>() ?? pair.Item2.GetComponent<Rigidbody2D>()) is null || !pair.Item1.Overlaps(pair.Item2))
                        continue;
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        entered.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in entered)
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter2D", b));
                    b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter2D", a));
                }
        }

        static void Send(MonoBehaviour target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            o.transform.children.ForEach(c => Remove(c.gameObject));
        }

        static void Unload()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            doomed.Clear();
            invokes.Clear();
            touching.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes the player builds, by name.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The scene is swapped at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (scenes.ContainsKey(sceneName))
                Engine.loading = sceneName;
            else
                Console.WriteLine("error: no scene named " + sceneName);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}
