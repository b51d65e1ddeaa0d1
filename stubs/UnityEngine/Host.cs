// Part of the stand-in for the Unity engine: the frame step (Host, the stand-in's own), the
// messages sent to scripts, coroutines, Invoke, Destroy, and the engine services Time, Input,
// Debug, Application, RenderSettings, Gizmos and Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The stand-in's own: runs the frames and holds the engine's state.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The stand-in's own. Runs one frame: Time (and a scene load asked for in the last frame);
        /// Start; mouse messages; trigger messages; Animator and NavMeshAgent; Update; due
        /// coroutines and Invokes; due Destroys.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            SceneManager.LoadPendingScene();

            foreach (MonoBehaviour mb in Behaviours<MonoBehaviour>())
            {
                if (mb.live && !mb.started) { mb.started = true; Send(mb, "Start"); }
            }
            Input.SendMouseMessages();
            Collider.SendTriggerMessages();
            foreach (Behaviour b in Behaviours<Behaviour>())
            {
                if (!b || !b.enabled || !b.gameObject.activeInHierarchy) { continue; }
                (b as Animator)?.Step();
                (b as NavMeshAgent)?.Step();
            }
            foreach (MonoBehaviour mb in Behaviours<MonoBehaviour>())
            {
                if (mb.live && mb.started) { Send(mb, "Update"); }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); }
                else if (frame > c.resumeFrame && Time.time >= c.resumeTime) { coroutines.Remove(c); Resume(c); }
            }
            foreach (var invoke in invokes.ToArray())
            {
                if (!invoke.owner) { invokes.Remove(invoke); }
                else if (Time.time >= invoke.time) { invokes.Remove(invoke); Send(invoke.owner, invoke.method); }
            }
            foreach (var pending in pendingDestroys.ToArray())
            {
                if (pending.time <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.obj);
                }
            }
        }

        /// <summary>
        /// The stand-in's own. Destroys every object at once (those kept on load too) and resets
        /// Time, the input device, the active scene and the render settings.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray()) { DestroyNow(go); }
            objects.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            Collider.touching.Clear();
            frame = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.Reset();
            SceneManager.activeScene = SceneManager.MainScene;
            SceneManager.pendingScene = null;
            RenderSettings.skybox = null;
            RenderSettings.ambientIntensity = 1f;
        }

        /// <summary>Every component of the type on the objects alive now, in object order.</summary>
        internal static List<T> Behaviours<T>() => objects.ToArray().SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>
        /// Brings the object's tree up to date after a change of active state, parent or
        /// component: Awake for newly active scripts, OnEnable / OnDisable where that changed.
        /// </summary>
        internal static void Refresh(GameObject root)
        {
            foreach (GameObject go in root.Tree(true).ToArray())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) { Refresh(mb); }
            }
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            bool active = mb.gameObject.activeInHierarchy && !mb.destroyed;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool live = active && mb.enabled;
            if (live && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else if (!live && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy, then the object is fake null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) { return; }
            if (obj is GameObject go)
            {
                GameObject[] tree = go.Tree(true).ToArray();
                go.activeSelfFlag = false;
                foreach (GameObject o in tree)
                {
                    foreach (Component c in o.components.ToArray()) { DestroyComponent(c); }
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject o in tree)
                {
                    o.destroyed = true;
                    objects.Remove(o);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                if (mb.awoken) { Send(mb, "OnDestroy"); }
            }
            c.destroyed = true;
        }

        /// <summary>Runs the coroutine to its next yield and schedules the rest.</summary>
        internal static void Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            if (!more) { return; }
            c.resumeFrame = frame;
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            coroutines.Add(c);
        }

        /// <summary>
        /// Calls a message (a method of the name, public or not, found from the script's class up)
        /// if the script has it. Exceptions are logged, as in Unity.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            if (method == null) { return; }
            try
            {
                if (method.Invoke(mb, args) is IEnumerator routine) { mb.StartCoroutine(routine); }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Sends the message to the active, enabled scripts of the object.</summary>
        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.live) { Send(mb, message, args); }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>The input device, set by a host or a test through the stand-in's own setters.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly bool[] pressed = new bool[3], pressedLastFrame = new bool[3], down = new bool[3];
        static GameObject lastPointerObject;

        /// <summary>The stand-in's own: the object under the pointer, which gets the mouse messages.</summary>
        public static GameObject pointerObject { get; set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>True during the first frame step after the button became pressed.</summary>
        public static bool GetMouseButtonDown(int button) => down[button];

        /// <summary>The stand-in's own: sets what GetAxis reads.</summary>
        public static void SetAxis(string axis, float value) { axes[axis] = value; }

        /// <summary>The stand-in's own: presses or releases a mouse button (0 is the left one).</summary>
        public static void SetMouseButton(int button, bool isPressed) { pressed[button] = isPressed; }

        internal static void NextFrame()
        {
            for (int i = 0; i < pressed.Length; i++)
            {
                down[i] = pressed[i] && !pressedLastFrame[i];
                pressedLastFrame[i] = pressed[i];
            }
        }

        /// <summary>OnMouseExit to the object the pointer left, OnMouseOver, and OnMouseDown on a left press.</summary>
        internal static void SendMouseMessages()
        {
            GameObject current = pointerObject ? pointerObject : null;
            if (lastPointerObject != current)
            {
                if (lastPointerObject) { Host.SendToObject(lastPointerObject, "OnMouseExit"); }
                if (current) { Host.SendToObject(current, "OnMouseEnter"); }
                lastPointerObject = current;
            }
            if (current)
            {
                Host.SendToObject(current, "OnMouseOver");
                if (down[0]) { Host.SendToObject(current, "OnMouseDown"); }
            }
        }

        internal static void Reset()
        {
            axes.Clear();
            Array.Clear(pressed);
            Array.Clear(pressedLastFrame);
            Array.Clear(down);
            pointerObject = null;
            lastPointerObject = null;
        }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public static class Application
    {
        /// <summary>From the environment variable UNITYENGINE_PLATFORM, else the operating system.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (Enum.TryParse(Environment.GetEnvironmentVariable("UNITYENGINE_PLATFORM"), out RuntimePlatform p)) { return p; }
                if (OperatingSystem.IsWindows()) { return RuntimePlatform.WindowsPlayer; }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>The program's folder.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
    }

    /// <summary>Editor drawing: draws nothing.</summary>
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Random
    {
    }
}
