// A stand-in for the Unity engine: the frame loop, lifecycle messages, coroutines, destroys and
// scene loads. The members of Engine are for the host that drives it, not for the scripts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame is one fixed step of game time.
        public const float Step = 0.02f;

        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> doomed = new List<GameObject>();
        private static string sceneToLoad;
        private static bool loading;
        private static int frame;

        // Tells the host of sounds, destroyed objects, scene loads, quitting and script errors.
        public static Action<string> Report = delegate { };
        public static bool QuitCalled { get; internal set; }
        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Sets a field by name, private [SerializeField] ones too, as a scene load does.
        public static void SetField(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        // One frame: Start, FixedUpdate, the host's contacts, Update, coroutines, then destroys and a
        // scene load.
        public static void Frame(Action contacts = null)
        {
            frame++;
            Time.time = frame * Step;
            // deltaTime is always one step and FixedUpdate runs exactly once per frame here. Unity
            // varies Update's deltaTime with the frame rate and runs FixedUpdate zero or more
            // times a frame.
            Time.deltaTime = Step;
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    running.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
                }
            }
            foreach (MonoBehaviour behaviour in running)
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Broadcast(running, "FixedUpdate");
            contacts?.Invoke();
            Broadcast(running, "Update");
            foreach (MonoBehaviour behaviour in running)
            {
                foreach (Routine routine in behaviour.routines.ToArray())
                {
                    if (Live(behaviour) && behaviour.routines.Contains(routine) && frame > routine.frame && Time.time >= routine.until - 1e-4f)
                    {
                        Resume(behaviour, routine);
                    }
                }
            }
            EndOfFrame();
            Input.NextFrame();
        }

        private static void Broadcast(List<MonoBehaviour> running, string message)
        {
            foreach (MonoBehaviour behaviour in running)
            {
                if (Live(behaviour))
                {
                    Call(behaviour, message);
                }
            }
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        // Calls a message by reflection; an exception in a script is reported and the frame goes on.
        internal static bool Call(Component component, string message, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(message, Members);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Report("error in " + component.GetType().Name + "." + message + ": " + e.InnerException.Message);
            }
            return true;
        }

        // Runs a coroutine to its next yield and works out when it goes on.
        internal static void Resume(MonoBehaviour behaviour, Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                behaviour.routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            // Anything yielded other than a WaitForSeconds, including a nested IEnumerator, waits
            // just one frame here. Unity instead runs a yielded IEnumerator as a nested coroutine
            // and waits for it to finish.
            routine.until = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        // Awake (the first time) and OnEnable, or OnDisable, for the object and its children.
        internal static void Activate(GameObject go, bool active)
        {
            if (loading)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.enabledCalled != active)
                {
                    if (active && !behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                    behaviour.enabledCalled = active;
                    if (!active)
                    {
                        behaviour.StopAllCoroutines();
                    }
                    Call(behaviour, active ? "OnEnable" : "OnDisable");
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Activate(child, active);
                }
            }
        }

        internal static void Destroy(GameObject go)
        {
            doomed.Add(go);
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                // An unregistered name throws here, at the call. Unity instead logs an error and
                // loads nothing.
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            sceneToLoad = name;
        }

        // Destroys what was marked this frame, then loads the scene asked for.
        private static void EndOfFrame()
        {
            foreach (GameObject go in doomed.ToArray())
            {
                if (!go.destroyed)
                {
                    Remove(go);
                    Report("destroyed " + go.name);
                }
            }
            doomed.Clear();
            if (sceneToLoad == null)
            {
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Remove(go);
                }
            }
            SceneName = sceneToLoad;
            sceneToLoad = null;
            loading = true;
            scenes[SceneName]();
            loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeSelf)
                {
                    Activate(go, true);
                }
            }
            Report("scene loaded " + SceneName);
        }

        // Takes the object and its children out of the scene: OnDisable, then OnDestroy.
        private static void Remove(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Activate(go, false);
            }
            while (go.transform.childCount > 0)
            {
                Remove(go.transform.GetChild(0).gameObject);
            }
            foreach (Component component in go.components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            go.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // Keys and buttons by name; the host presses and releases them between frames.
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> heldBefore = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(string name, bool down)
        {
            if (down)
            {
                held.Add(name);
            }
            else
            {
                held.Remove(name);
            }
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void NextFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return held.Contains(name) && !heldBefore.Contains(name); }
        public static bool GetKeyUp(string name) { return !held.Contains(name) && heldBefore.Contains(name); }
        /// <summary>
        /// Button names are looked up as key names here. Unity reads buttons from the Input
        /// Manager's configured axes and throws for an undefined name.
        /// </summary>
        public static bool GetButtonDown(string name) { return GetKeyDown(name); }
        /// <summary>
        /// Returns exactly the value the host set, with no smoothing, and 0 for an unknown name.
        /// Unity throws an ArgumentException for an axis that is not defined.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag and reports "quit". Unity's Application.Quit shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitCalled = true;
            Engine.Report("quit");
        }
    }

    // Both waits count on the one game clock.
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
