// Stand-in for Unity's player loop and its script-facing services: EngineHost (the host calls that play the part
// of the Unity player: load, frames, keys, clips, log, unload), message dispatch by reflection, coroutines,
// invokes, Time, Input, KeyCode, Debug, and Standard Assets' CrossPlatformInputManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int hold;
        private static bool loading;
        private static readonly List<string> log = new List<string>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>Host call: the scene's objects in creation order (a snapshot, for printing).</summary>
        public static IEnumerable<GameObject> SceneObjects => scene.ToArray();

        /// <summary>Host call: until EndLoad, new objects and components get no messages, so serialized fields
        /// can be set first, as Unity's scene loader does.</summary>
        public static void BeginLoad() => loading = true;

        /// <summary>Host call: object by object in creation order, each component of every object active in the
        /// hierarchy gets Awake then OnEnable.</summary>
        public static void EndLoad()
        {
            loading = false;
            foreach (GameObject go in scene.ToArray())
            {
                Sync(go, false);
            }
        }

        /// <summary>Host call: takes the hierarchy of root out of the scene as a prefab template: it keeps its active
        /// flags, gets no messages and is not found by Find*; Instantiate makes scene copies of it.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.transform.m_Parent?.m_Children.Remove(root.transform);
            root.transform.m_Parent = null;
            foreach (GameObject go in Tree(root))
            {
                go.inScene = false;
                scene.Remove(go);
            }
            Sync(root, true);
        }

        /// <summary>Host call: runs one frame of 1/30 s real time: physics, Start, Update, invokes, coroutines,
        /// animator clips, LateUpdate, end-of-frame coroutines and destruction, renderer visibility; then clears input.</summary>
        public static void Frame() => Frame(null, null, null);

        /// <summary>Host call: a frame in which, after Start and before Update, the handler is called on target with
        /// argument, as the event system delivers a button press; an exception goes to the log.</summary>
        public static void Frame(Component target, MethodInfo handler, object argument)
        {
            FlushDestroy();
            Time.Advance(1f / 30f);
            Physics.Step();
            List<MonoBehaviour> behaviours = Components<MonoBehaviour>();
            SendAll(behaviours, "Start", true);
            if (target != null)
            {
                Call(target, handler, argument);
            }
            SendAll(behaviours, "Update", false);
            RunInvokes();
            RunCoroutines(false);
            foreach (Animator a in Components<Animator>().Where(a => a.live))
            {
                a.Advance(Time.deltaTime);
            }
            SendAll(behaviours, "LateUpdate", false);
            RunCoroutines(true);
            FlushDestroy();
            Renderer.UpdateVisibility();
            Input.EndFrame();
            CrossPlatformInputManager.axes.Clear();
        }

        /// <summary>Host call: presses (down) or releases a key; the next frame sees GetKeyDown or GetKeyUp.</summary>
        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);

        /// <summary>Host call: adds an animation event to one of the animator's placeholder clips. state null is the
        /// default clip (played on enable and Rebind); otherwise the name of the bool or trigger whose turning true
        /// plays the clip. At time seconds into the clip, functionName is sent to the animator's object with
        /// intParameter, as Unity sends animation events.</summary>
        public static void AddClipEvent(Animator animator, string state, float time, string functionName, int intParameter) =>
            animator.AddEvent(state, time, functionName, intParameter);

        /// <summary>Host call: the engine log lines added since the last read (sounds, ads, purchases,
        /// Debug.Log, exceptions, warnings); reading clears them.</summary>
        public static string[] ReadLog()
        {
            string[] lines = log.ToArray();
            log.Clear();
            return lines;
        }

        /// <summary>Host call: Application.persistentDataPath; PlayerPrefs are read again from there when next used.</summary>
        public static void SetDataPath(string dir)
        {
            Application.m_DataPath = dir;
            PlayerPrefs.Forget();
        }

        /// <summary>Host call: the platform Application.platform reports (LinuxPlayer until set).</summary>
        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;

        /// <summary>Host call: seeds UnityEngine.Random so a run repeats.</summary>
        public static void Seed(int seed) => Random.Generator = new System.Random(seed);

        /// <summary>Host call: saves PlayerPrefs, sends OnDisable and OnDestroy to every scene object, forgets the
        /// scene, and resets time, input, axes, AudioListener.volume, the platform, ads, billing (and its test marks),
        /// the log, the random generator (unseeded again) and PlayerPrefs' cache.</summary>
        public static void Unload()
        {
            PlayerPrefs.Flush();
            loading = false;
            hold = 0;
            foreach (GameObject go in scene.Where(go => go.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            scene.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.Reset();
            Input.Reset();
            CrossPlatformInputManager.axes.Clear();
            AudioListener.volume = 1f;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Advertisement.isInitialized = false;
            UnityPurchasing.Reset();
            log.Clear();
            Random.Generator = new System.Random();
            PlayerPrefs.Forget();
        }

        internal static void Log(string line) => log.Add(line);

        /// <summary>The components of type T on active scene objects, in creation order (a snapshot).</summary>
        internal static List<T> Components<T>() =>
            scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        /// <summary>Sends Start to live behaviours not yet started (starting), else the message to started ones.</summary>
        private static void SendAll(List<MonoBehaviour> behaviours, string message, bool starting)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.live && b.started != starting)
                {
                    b.started = true;
                    Send(b, message);
                }
            }
        }

        // ---- activation ----

        internal static List<GameObject> Tree(GameObject root)
        {
            var all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].transform.m_Children.Select(t => t.gameObject));
            }
            return all;
        }

        /// <summary>Brings the components of go (and with deep, of its children) in line with their active and
        /// enabled state: Awake the first time the object is active, then OnEnable or OnDisable on a change.</summary>
        internal static void Sync(GameObject go, bool deep)
        {
            if (loading || hold > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                SyncComponent(c);
            }
            if (deep)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    Sync(child.gameObject, true);
                }
            }
        }

        internal static void SyncComponent(Component c)
        {
            if (loading || hold > 0 || c.destroyed)
            {
                return;
            }
            if (!c.awoken && c.gameObject.activeInHierarchy)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                {
                    Send(c, "Awake");
                }
            }
            bool on = c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (on && !c.live)
            {
                c.live = true;
                c.OnEngineEnable();
                Send(c, "OnEnable");
            }
            else if (!on && c.live)
            {
                Disable(c);
            }
            if (c is MonoBehaviour && !c.gameObject.activeInHierarchy)
            {
                coroutines.ForEach(co => co.done |= co.owner == c);
            }
        }

        private static void Disable(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
                c.OnEngineDisable();
            }
        }

        private static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        /// <summary>OnDisable then OnDestroy (to components that were awoken), then the object is gone.</summary>
        private static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject root)
            {
                List<GameObject> all = Tree(root);
                List<Component> parts = all.SelectMany(g => g.components).ToList();
                parts.ForEach(Disable);
                parts.Where(c => c.awoken).ToList().ForEach(c => Send(c, "OnDestroy"));
                root.transform.m_Parent?.m_Children.Remove(root.transform);
                root.transform.m_Parent = null;
                foreach (GameObject g in all)
                {
                    g.components.ForEach(c => c.destroyed = true);
                    g.destroyed = true;
                    scene.Remove(g);
                }
            }
            else if (o is Transform)
            {
                Log("error: Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                Disable(c);
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        // ---- messages ----

        /// <summary>Calls a message (private or inherited, the most derived declaration) on a MonoBehaviour; false when
        /// it has none. An exception goes to the log and the caller goes on.</summary>
        internal static bool Send(Component target, string method, object arg = null)
        {
            MethodInfo m = target is MonoBehaviour ? FindMethod(target.GetType(), method, arg != null) : null;
            if (m == null)
            {
                return false;
            }
            Call(target, m, arg);
            return true;
        }

        /// <summary>Sends a message to every MonoBehaviour of the object (enabled or not); true if any has it.</summary>
        internal static bool Broadcast(GameObject go, string method, object arg)
        {
            bool any = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                any |= Send(b, method, arg);
            }
            return any;
        }

        private static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (!methods.TryGetValue((type, name, withArg), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
                    found = named.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? named.FirstOrDefault();
                }
                methods[(type, name, withArg)] = found;
            }
            return found;
        }

        private static void Call(Component target, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e, target, m.Name);
            }
        }

        private static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg))
            {
                return arg == null && type.IsValueType ? Activator.CreateInstance(type) : arg;
            }
            return type.IsEnum ? Enum.ToObject(type, arg) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        private static void LogException(Exception e, Component c, string method) =>
            Log("exception: " + e.GetType().Name + ": " + e.Message + " in " + c.GetType().Name + "." + method);

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), method, false);
            if (m == null || m.GetParameters().Length != 0)
            {
                Log("error: Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = owner, method = method, target = m, due = Time.now + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes.Where(i => i.owner == owner && (method == null || i.method == method)))
            {
                i.cancelled = true;
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                i.cancelled |= i.owner.destroyed;
                while (!i.cancelled && Time.now + 1e-5 >= i.due)
                {
                    i.cancelled = i.rate <= 0f;
                    i.due += i.rate;
                    Call(i.owner, i.target, null);
                    i.cancelled |= i.owner.destroyed;
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.done |= co.owner.destroyed || !co.owner.gameObject.activeInHierarchy;
                if (!co.done && co.endOfFrame == endOfFrame && Time.frameCount >= co.wakeFrame && (co.waitFor == null || co.waitFor.done)
                    && Time.now + 1e-5 >= co.wakeTime)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled seconds (at least a
        /// frame), WaitForEndOfFrame the end of this frame, a Coroutine its end; a yielded IEnumerator runs nested at
        /// once.</summary>
        internal static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        co.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    string n = top.GetType().Name;
                    LogException(e, co.owner, n.StartsWith("<") && n.IndexOf('>') > 1 ? n.Substring(1, n.IndexOf('>') - 1) : n);
                    break;
                }
                if (top.Current is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.endOfFrame = top.Current is WaitForEndOfFrame;
                co.wakeFrame = co.endOfFrame ? Time.frameCount : Time.frameCount + 1;
                co.wakeTime = top.Current is WaitForSeconds w ? Time.now + w.seconds : 0.0;
                co.waitFor = top.Current as Coroutine;
                return;
            }
            co.done = true;
        }
    }

    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public MethodInfo target;
        public double due;
        public float rate;
        public bool cancelled;
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int wakeFrame;
        internal double wakeTime;
        internal Coroutine waitFor;
        internal bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    /// <summary>Resumes the coroutine at the end of this frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Frame time: each EngineHost.Frame is 1/30 s of real time, scaled by timeScale.</summary>
    public static class Time
    {
        internal static double now;
        private static float m_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static int frameCount { get; private set; }

        public static float timeScale
        {
            get => m_TimeScale;
            set => m_TimeScale = Mathf.Clamp(value, 0f, 100f);
        }

        internal static void Advance(float unscaled)
        {
            deltaTime = unscaled * m_TimeScale;
            now += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            now = 0.0;
            deltaTime = 0f;
            m_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        LeftControl = 306
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        internal static void Set(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                pressed.Add(key);
            }
            else if (!down && held.Remove(key))
            {
                released.Add(key);
            }
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log(message?.ToString() ?? "Null");
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Virtual axes; the host, acting as the touch pad, sets them for one frame.</summary>
    public static class CrossPlatformInputManager
    {
        internal static readonly System.Collections.Generic.Dictionary<string, float> axes =
            new System.Collections.Generic.Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>Sets the axis until the end of the current (or next) frame.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
