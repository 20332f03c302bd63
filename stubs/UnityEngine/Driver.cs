// The stand-in's player loop: it plays the engine's part for the example and the tests. Objects
// built before the first Step are the loaded scene: they wake (Awake, OnEnable) at that Step. Each
// Step is one frame: Start, FixedUpdate with physics, Update, Invoke, coroutines, then the objects
// whose Destroy is due. Prefabs are objects kept out of the scene until Instantiate copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Driver
    {
        internal sealed class Invoked
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float time;
            internal readonly int frame;

            internal Invoked(MonoBehaviour owner, string method, float time)
            {
                this.owner = owner;
                this.method = method;
                this.time = time;
                frame = Driver.frame;
            }
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(Object, float)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoked> invokes = new List<Invoked>();
        internal static bool started;
        static bool unloading;
        static int frame;
        static float fixedTime;

        /// <summary>
        /// Keeps go out of the scene as a prefab: it never wakes or runs, and Find, tags and
        /// physics don't see it.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        /// <summary>
        /// Leaves the current scene (its objects get OnDisable and OnDestroy) for an empty one of
        /// that name; time and saved preferences go on.
        /// </summary>
        public static void LoadScene(string name)
        {
            Unload();
            started = false;
            SceneManagement.SceneManager.activeName = name;
        }

        /// <summary>
        /// One frame of dt seconds of real time, scaled by Time.timeScale.
        /// </summary>
        public static void Step(float dt = 0.02f)
        {
            started = true;
            foreach (GameObject go in scene.ToArray())
            {
                if (go.transform.parent == null)
                    Awaken(go);
            }
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            ForEachLive(b =>
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            });
            float frameDelta = Time.deltaTime;
            fixedTime += frameDelta;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachStarted("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            ForEachStarted("Update");
            foreach (Invoked i in invokes.FindAll(i => i.time <= Time.time && i.frame < frame))
            {
                if (invokes.Remove(i) && !i.owner.destroyed)
                    Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && frame >= c.resumeFrame && Time.time >= c.resumeAt)
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach ((Object obj, float time) in doomed.ToArray())
            {
                if (time <= Time.time)
                {
                    doomed.Remove((obj, time));
                    DestroyNow(obj);
                }
            }
            frame++;
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += 0.02f)
                Step();
        }

        /// <summary>
        /// OnApplicationQuit to every script, then the whole scene destroyed.
        /// </summary>
        public static void Quit()
        {
            foreach (GameObject go in scene.ToArray())
            {
                foreach (MonoBehaviour b in Scripts(go))
                {
                    if (b.awoken)
                        Call(b, "OnApplicationQuit");
                }
            }
            Unload();
        }

        /// <summary>
        /// Starts afresh: an empty scene at time 0, no saved preferences.
        /// </summary>
        public static void Reset()
        {
            LoadScene("");
            frame = 0;
            fixedTime = 0f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            PlayerPrefs.values.Clear();
            Random.source = new System.Random(1);
        }

        static void Unload()
        {
            unloading = true;
            foreach (GameObject go in scene.ToArray())
            {
                if (go.transform.parent == null)
                    DestroyNow(go);
            }
            unloading = false;
            scene.Clear();
            doomed.Clear();
            coroutines.Clear();
            invokes.Clear();
            Physics.Clear();
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static List<GameObject> Scene()
        {
            return scene;
        }

        static List<MonoBehaviour> Scripts(GameObject go)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b)
                    found.Add(b);
            }
            return found;
        }

        static void ForEachLive(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in scene.ToArray())
            {
                foreach (MonoBehaviour b in Scripts(go))
                {
                    if (b.live)
                        action(b);
                }
            }
        }

        /// <summary>
        /// A per-frame message to the live scripts whose Start has run.
        /// </summary>
        static void ForEachStarted(string message)
        {
            ForEachLive(b =>
            {
                if (b.started)
                    Call(b, message);
            });
        }

        /// <summary>
        /// Wakes the scripts of go and its active children that have not woken yet.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (go.isPrefab || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in Scripts(go))
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                    Refresh(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in Scripts(go))
                Refresh(b);
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>
        /// OnEnable or OnDisable when a script's enabled state or its object's activity changes;
        /// its coroutines end when its object goes inactive.
        /// </summary>
        internal static void Refresh(MonoBehaviour b)
        {
            bool live = b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            if (live == b.live)
                return;
            b.live = live;
            if (live)
            {
                Call(b, "OnEnable");
                return;
            }
            if (!b.gameObject.activeInHierarchy)
                b.StopAllCoroutines();
            Call(b, "OnDisable");
        }

        internal static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.resumeFrame = frame + 1;
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0f);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyNow(c);
                go.transform.SetParentLocal(null, Vector3.zero, Quaternion.identity);
                scene.Remove(go);
                go.destroyed = true;
                return;
            }
            Component part = (Component)obj;
            if (part is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
                b.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == b);
                if (b.awoken)
                    Call(b, "OnDestroy");
            }
            if (!(part is Transform))
                part.gameObject.components.Remove(part);
            part.destroyed = true;
        }

        /// <summary>
        /// A message with one argument, to every woken script on go, enabled or not.
        /// </summary>
        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in Scripts(go))
            {
                if (b.awoken && !b.destroyed)
                    Call(b, message, argument);
            }
        }

        /// <summary>
        /// Calls a message by name, whatever its visibility, the most derived class's first.
        /// </summary>
        static void Call(MonoBehaviour b, string message, object argument = null)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
            try
            {
                if (method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            catch (Exception e) when (unloading)
            {
                Console.WriteLine(e.GetType().Name + " in " + type.Name + "." + message + " while unloading: " + e.Message);
            }
        }
    }
}
