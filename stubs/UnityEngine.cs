// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the values the
// scripts use. No drawing, sound or physics. The frame loop itself is in StandInEngine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsDestroyed { get { return destroyed; } }
        static bool Gone(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }
        public static bool operator ==(Object a, Object b) { return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Gone(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : Gone(this) && o == null; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject can be cloned here, because the cast fails for anything else, while
        /// Unity also clones from a component and returns the copy's component. The rotation is
        /// kept only as Euler angles.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = StandInEngine.Clone((GameObject)original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.eulerAngles = rotation.eulerAngles;
            StandInEngine.Activate(clone, clone, true);
            return clone;
        }

        public static void Destroy(Object o) { if (o) StandInEngine.Destroy(o); }
        /// <summary>
        /// The cast needs a GameObject here, while Unity also accepts a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool selfActive = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            StandInEngine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t && !c.IsDestroyed) return t;
            return null;
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public bool activeInHierarchy
        {
            get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) StandInEngine.Activate(this, this, value);
        }

        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) StandInEngine.Message(b, method, value == null ? new object[0] : new[] { value });
        }

        /// <summary>
        /// A name with slashes is compared as one whole name here, while Unity's Find treats
        /// slashes as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in StandInEngine.objects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return StandInEngine.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        internal override bool IsDestroyed { get { return destroyed || go.destroyed; } }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Copy()
        {
            Component c = (Component)Activator.CreateInstance(GetType());
            foreach (var f in GetType().GetFields())
                if (!f.IsStatic && !f.IsInitOnly && f.DeclaringType != typeof(Behaviour)) f.SetValue(c, f.GetValue(this));
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StandInEngine.StartRoutine(gameObject, routine); }

        /// <summary>Starts this script's coroutine method of that name; StopCoroutine(name) ends it.</summary>
        public Coroutine StartCoroutine(string method)
        {
            var routine = (IEnumerator)GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
            return StandInEngine.StartRoutine(gameObject, routine, this, method);
        }

        public void StopCoroutine(string method) { StandInEngine.StopRoutines(this, method); }

        public void Invoke(string method, float time) { StartCoroutine(InvokeLater(method, time)); }

        IEnumerator InvokeLater(string method, float time)
        {
            yield return new WaitForSeconds(time);
            StandInEngine.Message(this, method);
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 localPosition { get { return local; } set { local = value; } }

        /// <summary>
        /// Only parent positions are added here, while Unity also applies the parents' rotation and
        /// scale.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index) { return children[index]; }
        public int childCount { get { return children.Count; } }
        public void Translate(Vector3 move) { position = position + move; }
        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return string.Format("RGBA({0:0.0}, {1:0.0}, {2:0.0}, {3:0.0})", r, g, b, a); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 0 makes runs repeat, while Unity seeds its generator differently on each
        /// run. The float Range below never returns max, although Unity's can.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static int seed { set { random = new System.Random(value); } }
        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>
    /// Values live only in memory for the process, while Unity's PlayerPrefs are saved between
    /// runs.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static void LoadLevel(string name) { StandInEngine.levelToLoad = name; }
        /// <summary>
        /// This only prints a line and does not quit, as Unity's Quit would.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }
    }

    public enum KeyCode { Escape, Mouse0 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return StandInEngine.keys.Contains(key); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout; }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public string lastPlayed;
        public void PlayOneShot(AudioClip shot) { lastPlayed = shot == null ? "none" : shot.name; }
        public void Play() { lastPlayed = clip == null ? "clip" : clip.name; }
        public void Stop() { lastPlayed = "stopped"; }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { flags[name] = value; }
        public bool GetBool(string name) { return flags.TryGetValue(name, out bool v) && v; }
        internal override Component Copy()
        {
            Animator a = (Animator)base.Copy();
            a.flags = new Dictionary<string, bool>(flags);
            return a;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public void AddForce(Vector2 force) { velocity = velocity + force * 0.02f; }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName;
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal GameObject owner;
        internal MonoBehaviour by;
        internal string method;
        internal bool done;
        internal float waited;
        internal int frame;
    }
}
