// Part of the engine stand-in: the host-facing frame loop (UnityEngine.Engine is not Unity API), the object registry and the script lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static int buildDepth, assetDepth;
        static readonly List<Component> pending = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), (MethodInfo m, int n)[]> magic = new Dictionary<(Type, string), (MethodInfo, int)[]>();

        // Hooks for other stand-ins: PhysicsStep runs in each fixed step after FixedUpdate; OnUpdate each frame after
        // Update, coroutines and Invokes (tweens, video, UniRx); LateFrame after LateUpdate, before end-of-frame coroutines.
        public static event Action PhysicsStep, OnUpdate, LateFrame;
        public static bool QuitRequested { get; set; }
        public static int FrameCount => Time.frameCount;

        // One frame of 1/60 simulated second.
        public static void Frame()
        {
            Time.BeginFrame();
            SceneManager.Step();
            RunStarts();
            while (Time.NextFixed())
            {
                ForAll("FixedUpdate");
                Raise(PhysicsStep);
                Coroutines.Run(Coroutines.Fixed);
            }
            RunStarts();
            ForAll("Update");
            Coroutines.Run(Coroutines.Next);
            Invokes.Run();
            Raise(OnUpdate);
            ForAll("LateUpdate");
            Raise(LateFrame);
            GUI.drawn.Clear();
            // OnGUI runs once per frame here, while Unity calls it at least twice per frame
            // (layout and repaint) and again for each input event.
            ForAll("OnGUI");
            Coroutines.Run(Coroutines.EndOfFrame);
            foreach (var d in destroyQueue.ToArray())
                if (d.due <= Time.t + 1e-6) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }
        public static void Run(float seconds) { for (int n = (int)Math.Ceiling(seconds * 60f - 1e-3); n > 0; n--) Frame(); }

        // Destroys every scene object (assets built with BuildAsset survive), clears scenes, coroutines, invokes and Time.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.isAsset && !g.destroyed && g.tr.par == null) DestroyNow(g);
            startQueue.Clear(); destroyQueue.Clear(); pending.Clear(); buildDepth = assetDepth = 0;
            Coroutines.all.Clear(); Invokes.list.Clear();
            SceneManager.Reset(); Time.Reset(); QuitRequested = false;
        }

        public static void ApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
        public static void ApplicationPause(bool pause) => Broadcast("OnApplicationPause", pause);
        public static void ApplicationQuit() => Broadcast("OnApplicationQuit");
        static void Broadcast(string m, params object[] args) { foreach (var c in components.ToArray()) if (c.onEnabled && c.Alive) Call(c, m, args); }

        // Builds objects with Awake/OnEnable held back until the build ends, so they run after the builder has set fields.
        public static void Build(Action build) { BeginBuild(); try { build(); } finally { EndBuild(); } }
        // Builds an asset (prefab): its objects belong to no scene, run no script callbacks and are not found by Find; Instantiate makes live copies.
        public static T BuildAsset<T>(Func<T> build) { assetDepth++; BeginBuild(); try { return build(); } finally { assetDepth--; EndBuild(); } }
        // Every live root object of every scene, DontDestroyOnLoad included, in creation order.
        public static GameObject[] RootObjects() => objects.Where(g => !g.isAsset && !g.destroyed && g.tr.par == null).ToArray();
        internal static GameObject[] Roots(int scene) => objects.Where(g => !g.isAsset && !g.destroyed && g.tr.par == null && g.sceneHandle == scene).ToArray();

        // Message hook (physics: OnTrigger*/OnCollision*): calls the named method, public or private, on one component or on
        // every component of an object (enabled or not). Returns whether a receiver was found.
        public static bool SendMessage(Component target, string methodName, params object[] args) => target != null && Call(target, methodName, args);
        public static bool SendMessage(GameObject target, string methodName, params object[] args)
        {
            bool any = false;
            if (target != null) foreach (var c in target.comps.ToArray()) if (c.Alive) any |= Call(c, methodName, args);
            return any;
        }

        internal static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
        static void Raise(Action e) { if (e != null) foreach (Action a in e.GetInvocationList()) Safe(a); }

        internal static MethodInfo Method(Type t, string name, int args) => Pick(Methods(t, name), args).m;
        static (MethodInfo m, int n) Pick((MethodInfo m, int n)[] ms, int args) { foreach (var x in ms) if (x.n == args) return x; return ms.Length > 0 ? ms[0] : default; }
        static (MethodInfo m, int n)[] Methods(Type t, string name)
        {
            lock (magic)
            {
                if (magic.TryGetValue((t, name), out var r)) return r;
                r = Array.Empty<(MethodInfo, int)>();
                for (var k = t; k != null && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                {
                    r = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition).Select(m => (m, m.GetParameters().Length)).OrderBy(x => x.Item2).ToArray();
                    if (r.Length > 0) break;
                }
                return magic[(t, name)] = r;
            }
        }
        internal static bool Call(Component c, string name, params object[] args)
        {
            var (m, n) = Pick(Methods(c.GetType(), name), args.Length);
            if (m == null) return false;
            object[] a = null;
            if (n > 0) { a = new object[n]; Array.Copy(args, a, Math.Min(n, args.Length)); }
            try
            {
                var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, a, null);
                // Any callback that returns an IEnumerator is started as a coroutine, whatever its
                // name, while Unity does this only for some messages, such as Start and the
                // collision and trigger ones.
                if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e, c); }
            return true;
        }
        static void ForAll(string m)
        {
            foreach (var c in components.ToArray())
                if (c.started && c.onEnabled && c.Alive && Methods(c.GetType(), m).Length > 0) Call(c, m);
        }
        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray(); startQueue.Clear();
                foreach (var c in batch) if (!c.started && c.onEnabled && c.Alive) { c.started = true; Call(c, "Start"); }
            }
        }

        internal static void BeginBuild() => buildDepth++;
        internal static void EndBuild()
        {
            if (--buildDepth > 0) return;
            var list = pending.ToArray(); pending.Clear();
            foreach (var c in list) c.pending = false;
            foreach (var c in list) Reconcile(c);
        }
        internal static Component Attach(GameObject go, Type t)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(t, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.go = go; go.comps.Add(c); components.Add(c);
            if (buildDepth > 0) { c.pending = true; pending.Add(c); } else Reconcile(c);
            return c;
        }

        // Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity and its enabled flag.
        internal static void Reconcile(Component c)
        {
            if (c.pending || !c.Alive || c.dying || c is Transform) return;
            var go = c.go;
            if (go.isAsset || !go.activeInHierarchy)
            {
                if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb && !go.activeInHierarchy) mb.StopAllCoroutines();
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true; Call(c, "Awake");
                if (!c.Alive || c.dying || !go.activeInHierarchy) return;
            }
            bool want = !(c is Behaviour b) || b.en;
            if (want && !c.onEnabled) { c.onEnabled = true; if (!c.started) startQueue.Add(c); Call(c, "OnEnable"); }
            else if (!want && c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
        }
        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) Reconcile(c);
            foreach (var k in go.tr.kids.ToArray()) RefreshTree(k.go);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (IsAssetObject(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            destroyQueue.Add((obj, Time.t + Math.Max(0f, t)));
        }
        static bool IsAssetObject(Object o) => (o as GameObject ?? (o as Component)?.go)?.isAsset == true;

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed || o.dying) return;
            if (o is GameObject go)
            {
                var tree = new List<GameObject>();
                void Collect(GameObject g) { tree.Add(g); g.dying = true; foreach (var k in g.tr.kids) Collect(k.go); }
                Collect(go);
                var all = tree.SelectMany(g => g.comps).ToArray();
                foreach (var c in all) if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
                foreach (var c in all) if (c.awoken) Call(c, "OnDestroy");
                foreach (var c in all) Kill(c);
                foreach (var g in tree) { g.destroyed = true; objects.Remove(g); }
                go.tr.par?.kids.Remove(go.tr);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                c.dying = true;
                if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                Kill(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            c.destroyed = true;
            components.Remove(c);
        }
    }
}
