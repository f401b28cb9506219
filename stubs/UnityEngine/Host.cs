// Stand-in for the game engine: the host loop (EngineHost), messages, coroutines, invokes, Time, Input, Screen and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// What drives the stand-in (not engine API): the start and the tests reset it, register scene
    /// builders, run frames and feed the pointer. Game time advances only through frames.
    /// </summary>
    public static partial class EngineHost
    {
        private static readonly Stopwatch Clock = new Stopwatch();

        /// <summary>Unscaled game time of one frame.</summary>
        private const float FrameDelta = 1f / 30f;

        /// <summary>When true, Frame() sleeps so game time does not run ahead of the wall clock.</summary>
        public static bool RealTime { get; set; }

        /// <summary>The seed Random gets at Reset.</summary>
        public static int Seed { get; set; } = 1;

        /// <summary>Every live GameObject, in hierarchy order.</summary>
        public static IReadOnlyList<GameObject> GameObjects => Engine.Hierarchy().ToList();

        /// <summary>Destroys every object (no messages), clears the loop, resets time and loads the player's prefs.</summary>
        public static void Reset(string dataFolder)
        {
            Networking.UnityWebRequest.CompleteAll();
            foreach (var go in Engine.Hierarchy().ToList())
            {
                go._destroyed = true;
                go._components.ForEach(c => c._destroyed = true);
            }
            Engine.Roots.Clear();
            Engine.Behaviours.Clear();
            Engine.PendingStarts.Clear();
            Engine.Coroutines.Clear();
            Engine.Invokes.Clear();
            Engine.PendingDestroys.Clear();
            Physics.Bodies.Clear();
            Engine.ScaledTime = Engine.UnscaledTime = Engine.FixedAccumulator = 0;
            Engine.FixedSteps = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time._frameDelta = 0f;
            Random.InitState(Seed);
            Input.Reset();
            Social.Reset();
            SceneManagement.SceneManager.Reset();
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = dataFolder;
            PlayerPrefs.Load(dataFolder);
            Clock.Restart();
        }

        /// <summary>SceneManager.LoadScene(name) runs this builder at the start of the next frame.</summary>
        public static void RegisterScene(string name, Action build) => SceneManagement.SceneManager.Builders[name] = build;

        /// <summary>
        /// One frame: web requests finish, a pending scene load, Start, fixed steps (scripts then
        /// physics), Update, invokes, coroutines, LateUpdate, destroys.
        /// </summary>
        public static void Frame()
        {
            if (RealTime)
            {
                var ahead = Engine.UnscaledTime + FrameDelta - Clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
            Networking.UnityWebRequest.CompleteAll();
            Time._frameDelta = FrameDelta;
            Time.frameCount++;
            Engine.UnscaledTime += FrameDelta;
            Engine.ScaledTime += Time.deltaTime;
            Input.BeginFrame();
            SceneManagement.SceneManager.LoadPending();
            Engine.RunStarts();
            Engine.FixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && Engine.FixedAccumulator + Engine.Epsilon >= Time.fixedDeltaTime)
            {
                Engine.FixedAccumulator -= Time.fixedDeltaTime;
                Engine.FixedStep();
            }
            Engine.RunStarts();
            Engine.Broadcast(m => m.Update);
            Engine.RunInvokes();
            Engine.ResumeCoroutines(Engine.Phase.Update);
            Engine.Broadcast(m => m.LateUpdate);
            Engine.EndFrame();
        }

        /// <summary>Frames until that much unscaled game time has passed (at least one).</summary>
        public static void Run(float seconds)
        {
            var end = Engine.UnscaledTime + seconds;
            do
                Frame();
            while (Engine.UnscaledTime + Engine.Epsilon < end);
        }

        public static void PointerDown(Vector2 position) => Input.Pointer(position, true, false);
        public static void PointerMove(Vector2 position) => Input.Pointer(position, false, false);
        public static void PointerUp(Vector2 position) => Input.Pointer(position, false, true);

        /// <summary>Runs an action as the engine runs a script's code (e.g. a click): an exception becomes one [error] line.</summary>
        public static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Engine.Report(ex);
            }
        }
    }

    /// <summary>The loop's state: objects, behaviours, messages, coroutines, invokes, destroys.</summary>
    internal static partial class Engine
    {
        internal const double Epsilon = 1e-6;
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();
        internal static double ScaledTime, UnscaledTime, FixedAccumulator;
        internal static int FixedSteps;

        internal enum Phase
        {
            Fixed,
            Update
        }

        #region Hierarchy and messages

        internal static IEnumerable<GameObject> Hierarchy() => Roots.ToList().SelectMany(r => Subtree(r, true));

        /// <summary>The object and its descendants, depth first; without includeInactive, not below inactive children.</summary>
        internal static IEnumerable<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            yield return go;
            foreach (var child in go.transform._children.ToList())
                if (includeInactive || child.gameObject._activeSelf)
                    foreach (var g in Subtree(child.gameObject, includeInactive))
                        yield return g;
        }

        /// <summary>The messages a script type defines, found by reflection (private and inherited too).</summary>
        internal sealed class Messages
        {
            private static readonly Dictionary<Type, Messages> Cache = new Dictionary<Type, Messages>();
            internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;

            internal static Messages For(Type type)
            {
                if (!Cache.TryGetValue(type, out var m))
                    Cache[type] = m = new Messages
                    {
                        Awake = FindMethod(type, "Awake"), OnEnable = FindMethod(type, "OnEnable"), Start = FindMethod(type, "Start"),
                        Update = FindMethod(type, "Update"), FixedUpdate = FindMethod(type, "FixedUpdate"),
                        LateUpdate = FindMethod(type, "LateUpdate"), OnDisable = FindMethod(type, "OnDisable"),
                        OnDestroy = FindMethod(type, "OnDestroy")
                    };
                return m;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        /// <summary>Calls a message; an exception becomes an [error] line. A Start returning IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour behaviour, MethodInfo method)
        {
            if (method == null)
                return;
            try
            {
                if (method.Invoke(behaviour, null) is IEnumerator routine)
                    behaviour.StartCoroutine(routine);
            }
            catch (Exception ex)
            {
                Report(ex);
            }
        }

        internal static void Report(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            // Only the exception's type, its message and the first frame of its stack go into one
            // [error] line. Unity's console logs an uncaught script exception together with its
            // whole stack trace.
            var method = new StackTrace(ex, false).GetFrame(0)?.GetMethod();
            var at = method == null ? "" : $" (at {method.DeclaringType?.Name}.{method.Name})";
            Print("error", $"{ex.GetType().Name}: {ex.Message}{at}");
        }

        internal static void Print(string kind, object message)
            => Console.Out.WriteLine($"[{kind}] {(message ?? "Null").ToString().Replace("\r", "").Replace("\n", " / ")}");

        internal static void Register(MonoBehaviour behaviour)
        {
            behaviour._messages = Messages.For(behaviour.GetType());
            Behaviours.Add(behaviour);
        }

        /// <summary>Calls a message on every started, active and enabled behaviour that defines it.</summary>
        internal static void Broadcast(Func<Messages, MethodInfo> message)
        {
            foreach (var b in Behaviours.ToList())
                if (b._started && message(b._messages) != null && b.isActiveAndEnabled)
                    Call(b, message(b._messages));
        }

        #endregion

        #region Activation

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive)
                return;
            if (wasActive)
                Deactivate(go);
            else
                Activate(go);
        }

        /// <summary>Awake (after filling fields) and OnEnable for every behaviour now active below go.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var g in Subtree(go, false).ToList())
                foreach (var b in g._components.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy)
                        Awaken(b);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b._destroyed)
                return;
            if (!b._awoken)
            {
                b._awoken = true;
                Serialization.Fill(b);
                Call(b, b._messages.Awake);
            }
            if (!b._onEnabled && b.isActiveAndEnabled)
            {
                b._onEnabled = true;
                Call(b, b._messages.OnEnable);
                if (!b._started)
                    PendingStarts.Add(b);
            }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b._onEnabled)
                return;
            b._onEnabled = false;
            Call(b, b._messages.OnDisable);
        }

        /// <summary>OnDisable below go; its coroutines and invokes stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Subtree(go, false).ToList())
                foreach (var b in g._components.OfType<MonoBehaviour>().ToList())
                {
                    Disable(b);
                    Halt(b);
                }
        }

        private static void Halt(MonoBehaviour b)
        {
            StopCoroutines(c => c._owner == b);
            Invokes.RemoveAll(i => i.Owner == b);
        }

        internal static void RunStarts()
        {
            while (PendingStarts.Count > 0)
            {
                var starting = PendingStarts.ToList();
                PendingStarts.Clear();
                foreach (var b in starting.Where(b => !b._started && b.isActiveAndEnabled))
                {
                    b._started = true;
                    Call(b, b._messages.Start);
                }
            }
        }

        #endregion

        #region Destroying

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
                return;
            if (obj is GameObject go)
                DestroyTree(go);
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component component)
            {
                if (component is MonoBehaviour b)
                    Finish(b);
                component._destroyed = true;
                component.gameObject._components.Remove(component);
            }
            else
                obj._destroyed = true;
        }

        /// <summary>OnDisable for the active part, then OnDestroy for every awoken behaviour, then all is gone.</summary>
        private static void DestroyTree(GameObject go)
        {
            var all = Subtree(go, true).ToList();
            if (go.activeInHierarchy)
                Deactivate(go);
            foreach (var b in all.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList())
                Finish(b);
            foreach (var g in all)
            {
                g._destroyed = true;
                g._components.ForEach(c => c._destroyed = true);
            }
            if (go.transform._parent != null)
                go.transform._parent._children.Remove(go.transform);
            else
                Roots.Remove(go);
        }

        private static void Finish(MonoBehaviour b)
        {
            Disable(b);
            Halt(b);
            if (b._awoken && !b._destroyed)
                Call(b, b._messages.OnDestroy);
        }

        internal static void EndFrame()
        {
            var due = PendingDestroys.ToList();
            PendingDestroys.Clear();
            foreach (var obj in due)
                DestroyNow(obj);
            Behaviours.RemoveAll(b => b._destroyed);
            Coroutines.RemoveAll(c => c._done);
        }

        #endregion

        #region Fixed steps, invokes, coroutines

        internal static void FixedStep()
        {
            FixedSteps++;
            Time._inFixed = true;
            Broadcast(m => m.FixedUpdate);
            Physics.Simulate(Time.fixedDeltaTime);
            ResumeCoroutines(Phase.Fixed);
            Time._inFixed = false;
        }

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour Owner;
            internal readonly MethodInfo Method;
            internal readonly double Due;

            internal Invocation(MonoBehaviour owner, MethodInfo method, double due)
            {
                Owner = owner;
                Method = method;
                Due = due;
            }
        }

        internal static void RunInvokes()
        {
            foreach (var invocation in Invokes.Where(i => i.Due <= ScaledTime + Epsilon).OrderBy(i => i.Due).ToList())
            {
                if (!Invokes.Remove(invocation))
                    continue;
                Call(invocation.Owner, invocation.Method);
            }
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in Coroutines.Where(which))
                c._done = true;
        }

        /// <summary>Runs the coroutine to its next yield; nested enumerators (and custom yields) run inside it.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c._done)
            {
                var top = c._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    c._done = true;
                    return;
                }
                if (!more)
                {
                    c._stack.Pop();
                    c._done = c._stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = top.Current;
                c._frame = Time.frameCount;
                c._fixedStep = FixedSteps;
                if (c._wait is WaitForSeconds wait)
                    c._until = ScaledTime + wait.m_Seconds;
                return;
            }
        }

        internal static void ResumeCoroutines(Phase phase)
        {
            foreach (var c in Coroutines.ToList())
                if (!c._done && Ready(c, phase))
                    Step(c);
        }

        private static bool Ready(Coroutine c, Phase phase)
        {
            if (c._wait is WaitForFixedUpdate)
                return phase == Phase.Fixed && c._fixedStep < FixedSteps;
            if (phase != Phase.Update)
                return false;
            switch (c._wait)
            {
                case Coroutine other:
                    return other._done;
                case AsyncOperation operation:
                    return operation.isDone;
                case WaitForSeconds _:
                    return c._frame < Time.frameCount && ScaledTime + Epsilon >= c._until;
                default:
                    return c._frame < Time.frameCount;
            }
        }

        #endregion
    }

    #region Coroutines and yields

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed partial class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal double _until;
        internal int _frame, _fixedStep;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _root = routine;
            _stack.Push(routine);
        }
    }

    /// <summary>Waits in scaled time.</summary>
    public sealed partial class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public sealed partial class WaitForFixedUpdate
    {
    }

    /// <summary>A yield that keeps the coroutine waiting, checked once a frame, while keepWaiting is true.</summary>
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits in unscaled game time (not the wall clock).</summary>
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double _until = -1;

        public WaitForSecondsRealtime(float time) => waitTime = time;

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0)
                    _until = Engine.UnscaledTime + waitTime;
                if (Engine.UnscaledTime + Engine.Epsilon < _until)
                    return true;
                _until = -1;
                return false;
            }
        }
    }

    /// <summary>A background operation (a scene load, a web request); a coroutine can wait for it.</summary>
    public partial class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    #endregion

    /// <summary>Game time, advanced only by the host's frames.</summary>
    public static partial class Time
    {
        internal static bool _inFixed;
        internal static float _frameDelta;

        public static float deltaTime => _inFixed ? fixedDeltaTime : _frameDelta * timeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)Engine.ScaledTime;
        public static float unscaledTime => (float)Engine.UnscaledTime;
        /// <summary>
        /// Here realtimeSinceStartup is the unscaled game time that frames add up, so it stops
        /// between frames and moves only in whole frame steps. In Unity it follows the real clock
        /// from startup, even within a frame.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.UnscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// One pointer, fed by EngineHost: mouse button 0. Events between frames show in the next
    /// frame (Down in the frame after the press, Up after the release).
    /// </summary>
    public static partial class Input
    {
        private static Vector2 _position;
        private static bool _pressed, _released, _down, _up;

        internal static void Reset()
        {
            _position = Vector2.zero;
            _pressed = _released = _down = _up = false;
        }

        internal static void Pointer(Vector2 position, bool press, bool release)
        {
            _position = position;
            _pressed |= press;
            _released |= release;
        }

        internal static void BeginFrame()
        {
            _down = _pressed;
            _up = _released;
            _pressed = _released = false;
        }

        public static Vector3 mousePosition => _position;
        /// <summary>
        /// Only button 0 can ever report a press or release here; any other button number always
        /// gives false. Unity reports each mouse button on its own.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;
    }

    /// <summary>A portrait phone screen (1080 x 1920).</summary>
    public static partial class Screen
    {
        /// <summary>
        /// The height is a fixed 1920 here, whatever the display. In Unity, Screen.height gives the
        /// real height in pixels of the current screen or window.
        /// </summary>
        public static int height => 1920;
    }

    /// <summary>Each log call prints one line to standard output: [log], [warning] or [error].</summary>
    public static partial class Debug
    {
        public static void Log(object message) => Engine.Print("log", message);
        /// <summary>
        /// The context object is dropped here and the call prints the same line as Log(message). In
        /// Unity the context is passed on with the message, and in the editor it picks out that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Print("warning", message);
        public static void LogError(object message) => Engine.Print("error", message);
    }
}
