// Stand-in for the Unity player's frame loop and for UnityEngine.SceneManagement: it calls the scripts'
// lifecycle methods, coroutines and invokes frame by frame, and builds the scenes that the start registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The player's part, not Unity's API: only the start and the tests call its public members.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static bool quit;

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new();
        internal static readonly List<(string name, Action build)> scenes = new();
        internal static Scene active;
        internal static int? pending;

        static readonly List<(MonoBehaviour owner, IEnumerator routine, float time)> _routines = new();
        static readonly List<Object> _destroyQueue = new();

        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>
        /// Runs the frames for seconds of unscaled time, a fixed step each, until Application.Quit.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / step) && !quit; frame++) {
                Time.deltaTime = step * Time.timeScale;
                Time.time += Time.deltaTime;
                Each("Start", true);
                Each("FixedUpdate");
                Each("Update");
                foreach (var r in _routines.ToArray()) {
                    if (r.owner == null) {
                        _routines.Remove(r);
                    } else if (r.time <= Time.time) {
                        _routines.Remove(r);
                        Resume(r.owner, r.routine);
                    }
                }
                foreach (var i in invokes.ToArray()) {
                    if (i.time <= Time.time && invokes.Remove(i) && i.owner != null) {
                        Send(i.owner, i.method);
                    }
                }
                EndOfFrame();
            }
        }

        /// <summary>
        /// Clears the whole world: objects, scenes, PlayerPrefs and time.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) {
                Remove(go);
            }
            invokes.Clear();
            scenes.Clear();
            _routines.Clear();
            _destroyQueue.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0f;
            Time.timeScale = 1f;
            active = default;
            pending = null;
            quit = false;
        }

        static void Each(string message, bool start = false)
        {
            foreach (GameObject go in objects.ToArray()) {
                foreach (Component c in go._components.ToArray()) {
                    // Start runs once, before the first of the other messages.
                    if (c is Behaviour b && b.isActiveAndEnabled && b._started != start) {
                        b._started = true;
                        Send(b, message);
                    }
                }
            }
        }

        // Destroyed objects go first, then a scene load replaces every object that is not kept.
        static void EndOfFrame()
        {
            foreach (Object obj in _destroyQueue.ToArray()) {
                Remove(obj);
            }
            _destroyQueue.Clear();
            if (pending is int index) {
                pending = null;
                foreach (GameObject go in objects.ToArray()) {
                    if (!go._keep) {
                        Remove(go);
                    }
                }
                active = new Scene(scenes[index].name, index);
                scenes[index].build();
            }
        }

        internal static void Destroy(Object obj) { _destroyQueue.Add(obj); }

        static void Remove(Object obj)
        {
            if (obj is GameObject go && !go._destroyed) {
                go.SetActive(false);
                go._components.ForEach(c => c._destroyed = true);
                objects.Remove(go);
            }
            obj._destroyed = true;
        }

        internal static void Wake(Component c)
        {
            if (!c._awake) {
                c._awake = true;
                Send(c, "Awake");
            }
            if (!(c is Behaviour b) || b.enabled) {
                Send(c, "OnEnable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Resume(owner, routine);
            return new Coroutine();
        }

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try {
                if (routine.MoveNext()) {
                    _routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait._seconds : 0f)));
                }
            } catch (Exception e) {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Calls a method by name, public or not, as Unity's messages do; false when there is none.
        /// An exception is written out and the frame goes on, as in the player.
        /// </summary>
        internal static bool Send(Component target, string name, object value = null)
        {
            MethodInfo method = null;
            for (Type t = target.GetType(); method == null && t != null; t = t.BaseType) {
                method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length <= 1);
            }
            if (method == null) {
                return false;
            }
            try {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            } catch (Exception e) {
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.active; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) {
                throw new ArgumentException($"No scene at build index {sceneBuildIndex}");
            }
            Engine.pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) {
                throw new ArgumentException($"Scene '{sceneName}' is not in the build");
            }
            LoadScene(index);
        }
    }
}
