// A plain stand-in for the Unity engine, written from what the scripts in src/ call; it is not the
// engine. Engine.Frame() runs the engine's player loop once; the scene is built by example/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public enum KeyCode { LeftArrow, RightArrow }

    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    /// <summary>
    /// A fixed, settable step, also used for physics and FixedUpdate. Unity's deltaTime is
    /// read-only and varies per frame.
    /// </summary>
    public static class Time { public static float deltaTime = 0.02f; }

    public static class Mathf { public static float Round(float f) => (float)Math.Round(f); }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;
        /// <summary>
        /// Sets a flag at once, so == null is true immediately, and the object leaves
        /// Engine.objects at the next Frame. Unity keeps it until after the current update loop.
        /// </summary>
        public static void Destroy(Object o) => o.destroyed = true;

        /// <summary>
        /// The rotation is ignored and the copy always starts active. Unity applies the rotation
        /// and keeps the original's active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var k = (Component)c.MemberwiseClone();
                k.go = copy;
                if (k is MonoBehaviour m) m.started = false;
                copy.components.Add(k);
            }
            return copy;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool Live => activeSelf && !destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { go = this };
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool Dead => destroyed || go.destroyed;
        public GameObject gameObject => go;
        public Transform transform => Dead ? throw new InvalidOperationException(go.name + " has been destroyed") : go.transform;
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 up => Vector3.up;
        /// <summary>
        /// Returns the direction unrotated; Unity applies the transform's rotation.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string methodName, object value)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Rigidbody : Component { public Vector3 velocity; }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    public class Collision { public GameObject gameObject; }

    public class Renderer : Component
    {
        public bool enabled;
        public Material sharedMaterial;
    }

    public class Material : Object { public Material(string name) { this.name = name; } }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Only moves rigidbodies and reports box overlaps. Solid contacts are never pushed apart
        /// or resolved, unlike Unity's physics solver.
        /// </summary>
        public static void Simulate(float step)
        {
            var live = Engine.objects.Where(g => g.Live).ToList();
            var colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var rb in live.SelectMany(g => g.components.OfType<Rigidbody>()))
            {
                rb.velocity += gravity * step;
                rb.go.transform.position += rb.velocity * step;
                var a = rb.GetComponent<Collider>();
                if (a == null) continue;
                foreach (var b in colliders.Where(b => b != a && Overlap(a, b)))
                {
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !a.go.Live || !b.go.Live) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.go.SendMessage("OnTriggerEnter", b);
                        b.go.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.go.SendMessage("OnCollisionEnter", new Collision { gameObject = b.go });
                        b.go.SendMessage("OnCollisionEnter", new Collision { gameObject = a.go });
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.go.transform.position, q = b.go.transform.position;
            return Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x
                && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y
                && Math.Abs(p.z - q.z) * 2 < a.size.z + b.size.z;
        }
    }

    /// <summary>The engine's player loop, once a frame, over the live objects.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();

        /// <summary>Awake, then Start, once for each behaviour that has not started.</summary>
        public static void Begin()
        {
            var fresh = Behaviours().Where(b => !b.started).ToList();
            foreach (var b in fresh) { b.started = true; b.Call("Awake", null); }
            foreach (var b in fresh) b.Call("Start", null);
        }

        /// <summary>
        /// FixedUpdate and the physics step run exactly once per frame, where Unity runs them zero
        /// or more times at a fixed rate.
        /// </summary>
        public static void Frame()
        {
            objects.RemoveAll(g => g.destroyed);
            Begin();
            foreach (var b in Behaviours()) b.Call("FixedUpdate", null);
            Physics.Simulate(Time.deltaTime);
            foreach (var b in Behaviours()) b.Call("Update", null);
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}
