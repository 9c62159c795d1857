// Stand-in for Unity's UnityEngine: not the engine, only the members that the game's scripts call,
// plain enough to let them run. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go._keep = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.objects.Where(go => includeInactive || go.activeSelf).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object obj) { return obj != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new();
        internal bool _keep;
        bool _active = true;

        /// <summary>
        /// Any string is accepted as a tag here, and a tag that is not defined simply finds
        /// nothing, unlike Unity, which throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get { return _active; } }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component._gameObject = this;
            _components.Add(component);
            if (_active) {
                Engine.Wake(component);
            }
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == _active) {
                return;
            }
            _active = value;
            foreach (Component component in _components.ToArray()) {
                if (value) {
                    Engine.Wake(component);
                } else if (!(component is Behaviour b) || b.enabled) {
                    Engine.Send(component, "OnDisable");
                }
            }
        }

        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in _components.ToArray()) {
                received |= Engine.Send(component, methodName, value);
            }
            if (!received) {
                Console.Error.WriteLine($"SendMessage {methodName} has no receiver!");
            }
        }

        public static GameObject Find(string name) { return Engine.objects.Find(go => go.activeSelf && go.name == name); }

        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.Find(go => go.activeSelf && go.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(go => go.activeSelf && go.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awake, _started;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set {
                if (value != _enabled && gameObject.activeSelf) {
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
                _enabled = value;
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && !_destroyed && gameObject.activeSelf; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.method == methodName); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component
    {
        readonly List<Transform> _children = new();

        /// <summary>
        /// A plain field in this stub: moving a parent leaves its children where they are, unlike
        /// Unity, where children move with their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform parent)
        {
            this.parent?._children.Remove(this);
            this.parent = parent;
            parent?._children.Add(this);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public static implicit operator Vector2(Vector3 v) { return new Vector2 { x = v.x, y = v.y }; }
        public static float Distance(Vector2 a, Vector2 b) { return Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0)); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public static class Mathf
    {
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same sequence, unlike Unity, which seeds
        /// differently on each run.
        /// </summary>
        static readonly System.Random _random = new System.Random(1);

        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive); }

        public static Vector3 insideUnitSphere
        {
            get {
                Vector3 point;
                do {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (point.magnitude > 1f);
                return point;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are gone when the process ends, unlike Unity, which keeps
        /// them between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> _values = new();

        public static void SetInt(string key, int value) { _values[key] = value; }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteAll() { _values.Clear(); }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag that ends Engine.Run and Main's read loop, where Unity closes the
        /// player.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A blank clip: it has a name and a length, and no sound.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Play and Stop do nothing here, unlike Unity, which starts and stops the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Collider : Component { }
    public class Animator : Behaviour { }
    public class SpriteRenderer : Component { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// No physics runs in this stub, so velocity never moves the body, unlike Unity.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class Coroutine { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// Only the editor draws gizmos, so their colours and drawing do nothing here.
    /// </summary>
    public struct Color
    {
        public static Color red, yellow, green;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction _listeners;
        public void AddListener(UnityAction call) { _listeners += call; }
        public void Invoke() { _listeners?.Invoke(); }
    }
}
