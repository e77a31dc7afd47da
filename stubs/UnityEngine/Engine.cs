// Stand-in for Unity's engine (UnityEngine): the player loop. Not part of Unity's API; internal
// to the stand-in. It runs the messages in Unity's order, coroutines, Invoke, async
// continuations, physics steps, tweens, destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Messages finds engine messages by reflection, caching each lookup by type, name and
    /// parameter count, and starts a coroutine when a message returns an IEnumerator. Engine.Frame
    /// drives one tick in this order: fixed steps with FixedUpdate and physics, Start for newly
    /// enabled behaviours, Update, invokes, coroutines, queued async continuations, LateUpdate,
    /// end-of-frame coroutines, delayed destroys and any pending scene load. Sync and SyncTree turn
    /// activation changes into Awake, OnEnable and OnDisable. DeferActivation holds these back
    /// while a scene builder runs, so that the scene's objects get their fields first.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name, at any access level, as Unity finds messages.</summary>
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!cache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
                }
                cache[key] = found;
            }
            return found;
        }

        internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name, 0) != null;

        /// <summary>Calls the message; an exception is logged, as Unity does, and the loop goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && Object.Alive(mb))
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    internal sealed class LoopContext : SynchronizationContext
    {
        private readonly List<(SendOrPostCallback, object)> queue = new List<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state) => d(state);

        internal void RunQueued()
        {
            List<(SendOrPostCallback, object)> now;
            lock (queue)
            {
                now = queue.ToList();
                queue.Clear();
            }
            foreach (var (d, state) in now)
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    internal static class Engine
    {
        /// <summary>
        /// Each Frame advances time by this fixed 0.02 seconds times Time.timeScale, whatever real
        /// time has passed, unlike Unity, where frame time follows the clock. With timeScale 1 and
        /// a fixedDeltaTime of 0.02, this gives one fixed step per frame.
        /// </summary>
        internal const float FrameSeconds = 0.02f;

        private static long serialCounter;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due, float repeat)> invokes =
            new List<(MonoBehaviour, string, double, float)>();
        private static readonly List<(Object target, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly LoopContext context = new LoopContext();
        private static int deferDepth;
        private static double fixedAccumulator;
        private static string pendingScene;
        private static AsyncOperation pendingOperation;

        internal static long frameCount;
        internal static double time, unscaledTime;
        internal static bool inFixedStep;
        internal static string activeScene = "";
        internal static event Action<string> SceneLoaded;
        internal static event Action BeforeLateUpdate;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static long NextSerial() => ++serialCounter;

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(o => o.InScene).ToList();

        internal static IEnumerable<GameObject> Roots() => LiveObjects().Where(o => o.transform.parent == null);

        private sealed class Deferral : IDisposable
        {
            public void Dispose() => deferDepth--;
        }

        /// <summary>While open, Awake and OnEnable wait, as a scene's objects get their fields first.</summary>
        internal static IDisposable DeferActivation()
        {
            deferDepth++;
            return new Deferral();
        }

        internal static void SyncTree(GameObject go)
        {
            if (deferDepth > 0 || !Object.Alive(go)) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable as the component's activation now asks.</summary>
        internal static void Sync(Component c)
        {
            if (deferDepth > 0 || !(c is MonoBehaviour mb) || !Object.Alive(mb)) return;
            bool live = mb.gameObject.activeInHierarchy;
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
                if (!Object.Alive(mb)) return;
                live = mb.gameObject.activeInHierarchy;
            }
            bool run = live && mb.enabled;
            if (run && !mb.enableSent)
            {
                mb.enableSent = true;
                Messages.Send(mb, "OnEnable");
                if (!mb.started && !mb.startQueued)
                {
                    mb.startQueued = true;
                    startQueue.Add(mb);
                }
            }
            else if (!run && mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Send(mb, "OnDisable");
            }
            if (!live) StopCoroutines(mb);
        }

        private static bool Running(MonoBehaviour mb) => Object.Alive(mb) && mb.enableSent;

        private static List<MonoBehaviour> RunningBehaviours() =>
            objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(Running).ToList();

        private static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var now = startQueue.OrderBy(mb => mb.serial).ToList();
                startQueue.Clear();
                foreach (MonoBehaviour mb in now)
                {
                    mb.startQueued = false;
                    if (!Running(mb) || mb.started) continue;
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        internal static void Frame()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                frameCount++;
                Input.BeginFrame();
                unscaledTime += FrameSeconds;
                float scaled = FrameSeconds * Time.timeScale;
                time += scaled;
                fixedAccumulator += scaled;
                // Nothing caps the fixed steps in one frame, unlike Unity's Time.maximumDeltaTime,
                // so a large timeScale runs several steps at once; for example, timeScale 5 with a
                // fixedDeltaTime of 0.02 runs five.
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    inFixedStep = true;
                    RunStarts();
                    foreach (MonoBehaviour mb in RunningBehaviours().Where(m => m.started)) Messages.Send(mb, "FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    inFixedStep = false;
                }
                RunStarts();
                foreach (MonoBehaviour mb in RunningBehaviours().Where(m => m.started)) Messages.Send(mb, "Update");
                RunInvokes();
                RunCoroutines(false);
                context.RunQueued();
                BeforeLateUpdate?.Invoke();
                foreach (MonoBehaviour mb in RunningBehaviours().Where(m => m.started)) Messages.Send(mb, "LateUpdate");
                RunCoroutines(true);
                RunDestroys();
                if (pendingScene != null)
                {
                    string scene = pendingScene;
                    pendingScene = null;
                    LoadNow(scene);
                }
                Input.EndFrame();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    co.done = true;
                    Debug.LogException(e);
                    break;
                }
                if (co.done) break;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other && other.done) continue;
                co.waitingFor = current;
                co.yieldFrame = frameCount;
                if (current is WaitForSeconds w) co.resumeAt = time + w.seconds;
                if (current is WaitForSecondsRealtime r) co.resumeAt = unscaledTime + r.seconds;
                break;
            }
            if (co.done) coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && time >= co.resumeAt - 1e-6;
                case WaitForSecondsRealtime _:
                    return !endOfFrame && unscaledTime >= co.resumeAt - 1e-6;
                case Coroutine other:
                    return !endOfFrame && other.done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    return !endOfFrame && frameCount > co.yieldFrame;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy)
                {
                    Stop(co);
                    continue;
                }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        private static void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.owner == owner) Stop(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) Stop(co);
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            invokes.Add((owner, method, time + delay, repeat));

        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));

        private static void RunInvokes()
        {
            foreach (var entry in invokes.ToList())
            {
                if (!invokes.Contains(entry)) continue;
                if (!Object.Alive(entry.owner))
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (time < entry.due - 1e-6) continue;
                invokes.Remove(entry);
                if (entry.repeat > 0) invokes.Add((entry.owner, entry.method, entry.due + entry.repeat, entry.repeat));
                Messages.Send(entry.owner, entry.method);
            }
        }

        // Destruction

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (!destroyQueue.Any(d => ReferenceEquals(d.target, target))) destroyQueue.Add((target, time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var entry in destroyQueue.ToList())
            {
                if (time < entry.due - 1e-6) continue;
                destroyQueue.Remove(entry);
                if (Object.Alive(entry.target)) DestroyNow(entry.target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null)
            {
                var c = (Component)target;
                if (c is Transform)
                {
                    throw new InvalidOperationException("Can't destroy Transform component.");
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.enableSent))
            {
                mb.enableSent = false;
                Messages.Send(mb, "OnDisable");
            }
            DestroyTree(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableSent)
                {
                    mb.enableSent = false;
                    Messages.Send(mb, "OnDisable");
                }
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
                StopCoroutines(mb);
            }
            c.destroyed = true;
        }

        // Scenes

        internal static AsyncOperation RequestScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void CancelRequest() => pendingScene = null;

        internal static void LoadNow(string name)
        {
            foreach (GameObject root in Roots().Where(r => !r.keepOnLoad).ToList())
            {
                if (Object.Alive(root)) DestroyNow(root);
            }
            foreach (GameObject asset in objects.Where(o => o.isAsset && o.transform.parent == null).ToList()) DestroyNow(asset);
            activeScene = name;
            using (DeferActivation())
            {
                sceneBuilders[name]();
            }
            foreach (GameObject root in Roots().ToList()) SyncTree(root);
            if (pendingOperation != null) pendingOperation.isDone = true;
            pendingOperation = null;
            SceneLoaded?.Invoke(name);
        }

        internal static void Reset()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
            {
                if (Object.Alive(root)) DestroyNow(root);
            }
            objects.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingOperation = null;
            activeScene = "";
            Time.timeScale = 1;
            Input.Reset();
            DG.Tweening.DOTween.KillAll();
            context.RunQueued();
        }
    }
}
