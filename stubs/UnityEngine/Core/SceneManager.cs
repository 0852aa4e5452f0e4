// Part of the engine stand-in: scenes (UnityEngine.SceneManagement), built by code from a registry of builders the host fills.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        SceneManager.Data D => SceneManager.Get(handle);
        public string name => D?.name;
        public string path => D?.path;
        public int buildIndex => D?.buildIndex ?? -1;
        public bool isLoaded => D != null && D.loaded;
        public bool IsValid() => D != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() => Engine.Roots(handle);
        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        internal sealed class Data { public int handle, buildIndex; public string name, path; public bool loaded; }
        sealed class Op { public AsyncOperation op; public string key; public LoadSceneMode mode; public Data unload; }

        static readonly Dictionary<int, Data> datas = new Dictionary<int, Data>();
        static readonly List<Data> loaded = new List<Data>();
        static readonly List<string> keys = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Op> ops = new List<Op>();
        static readonly List<(string key, LoadSceneMode mode)> syncLoads = new List<(string, LoadSceneMode)>();
        static int lastHandle;
        static bool firstLoadDone;
        static Data active, ddol, loading;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() => Reset();
        internal static Data Get(int h) => datas.TryGetValue(h, out var d) ? d : null;
        static Data NewData(string key, int index)
        {
            var d = new Data { handle = ++lastHandle, buildIndex = index, loaded = true };
            d.path = key.Contains('/') ? key : key.Length == 0 ? "" : "Assets/" + key + ".unity";
            d.name = key.Substring(key.LastIndexOf('/') + 1);
            if (d.name.EndsWith(".unity")) d.name = d.name.Substring(0, d.name.Length - 6);
            return datas[d.handle] = d;
        }
        internal static int NewObjectScene() => (loading ?? active).handle;
        internal static void Reset()
        {
            datas.Clear(); loaded.Clear(); ops.Clear(); syncLoads.Clear();
            ddol = loading = null;
            // After a reset, the only loaded scene is an unnamed one with build index -1. Unity
            // starts with the first build scene already loaded; here a registered scene is built
            // only after a LoadScene call.
            active = NewData("", -1);
            loaded.Add(active);
        }

        // Host/stand-in API: a scene named (or with the path) `name` is built by `builder`; its new GameObjects land in that scene.
        public static void RegisterSceneBuilder(string name, Action builder)
        {
            if (!builders.ContainsKey(name)) keys.Add(name);
            builders[name] = builder;
        }

        static string Resolve(string n)
        {
            if (n == null) return null;
            if (builders.ContainsKey(n)) return n;
            return keys.FirstOrDefault(k => k.EndsWith("/" + n + ".unity") || k.EndsWith("/" + n) || k.Substring(k.LastIndexOf('/') + 1) == n + ".unity");
        }
        static string Check(string n)
        {
            var k = Resolve(n);
            if (k == null) Debug.LogError("Scene '" + n + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return k;
        }
        static string ByIndex(int i)
        {
            // Build indices here follow the order in which scene builders were registered, not a
            // build settings list.
            if (i >= 0 && i < keys.Count) return keys[i];
            Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + i);
            return null;
        }

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => keys.Count;
        public static Scene GetActiveScene() => new Scene(active.handle);
        public static Scene GetSceneAt(int index) => new Scene(loaded[index].handle);
        public static Scene GetSceneByName(string name)
        {
            var d = loaded.FirstOrDefault(x => x.name == name || x.path == name);
            return new Scene(d?.handle ?? 0);
        }
        public static bool SetActiveScene(Scene scene)
        {
            var d = Get(scene.handle);
            if (d == null || !d.loaded || d == ddol) { Debug.LogError("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active"); return false; }
            SetActive(d);
            return true;
        }
        static void SetActive(Data d)
        {
            if (d == active) return;
            var old = active; active = d;
            var h = activeSceneChanged;
            if (h != null) foreach (UnityAction<Scene, Scene> a in h.GetInvocationList()) Engine.Safe(() => a(new Scene(old.handle), new Scene(d.handle)));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { var k = Check(sceneName); if (k != null) syncLoads.Add((k, mode)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { var k = ByIndex(sceneBuildIndex); if (k != null) syncLoads.Add((k, mode)); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Check(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(ByIndex(sceneBuildIndex), mode);
        static AsyncOperation Queue(string key, LoadSceneMode mode)
        {
            if (key == null) return null;
            var op = new Op { op = new AsyncOperation(), key = key, mode = mode };
            ops.Add(op);
            return op.op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(loaded.FirstOrDefault(x => x.name == sceneName || x.path == sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(loaded.FirstOrDefault(x => x.handle == scene.handle));
        static AsyncOperation Unload(Data d)
        {
            if (d == null) { Debug.LogError("Scene to unload is invalid"); return null; }
            if (loaded.Count <= 1) { Debug.LogError("Unloading the last loaded scene " + d.path + "(" + d.name + "), is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene."); return null; }
            var op = new Op { op = new AsyncOperation(), unload = d };
            ops.Add(op);
            return op.op;
        }

        internal static void Keep(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go == null || go.isAsset) return;
            if (go.tr.par != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            if (ddol == null) { ddol = NewData("DontDestroyOnLoad", -1); ddol.path = ""; }
            go.sceneHandle = ddol.handle;
        }

        // Called by Engine.Frame at the start of each frame: pending LoadScene calls, then one step of the oldest async operation.
        internal static void Step()
        {
            var s = syncLoads.ToArray(); syncLoads.Clear();
            foreach (var (k, m) in s) Activate(k, m);
            if (ops.Count == 0) return;
            var op = ops[0];
            // An unload at the head of the queue finishes in a single step, whatever the scene
            // holds.
            if (op.unload != null) { ops.RemoveAt(0); DoUnload(op.unload); op.op.Complete(); return; }
            // Async loads take fixed frame steps here, not real loading time. Progress reaches 0.5
            // on the first step and 0.9 on the second. The scene activates on the next step on
            // which allowSceneActivation is true. Only the oldest operation advances, so later
            // ones wait.
            if (op.op.progress < 0.9f) op.op.progress = Math.Min(0.9f, op.op.progress + 0.5f);
            else if (op.op.allowSceneActivation) { ops.RemoveAt(0); Activate(op.key, op.mode); op.op.Complete(); }
        }

        static void DoUnload(Data d, bool single = false)
        {
            if (!d.loaded) return;
            foreach (var g in Engine.Roots(d.handle)) Engine.DestroyNow(g);
            d.loaded = false; loaded.Remove(d);
            var h = sceneUnloaded;
            if (h != null) foreach (UnityAction<Scene> a in h.GetInvocationList()) Engine.Safe(() => a(new Scene(d.handle)));
            if (d == active && !single) SetActive(loaded.Count > 0 ? loaded[0] : Reopen());
        }
        static Data Reopen() { var d = NewData("", -1); loaded.Add(d); return d; }

        static void Activate(string key, LoadSceneMode mode)
        {
            if (!firstLoadDone) RunInitMethods("BeforeSceneLoad");
            if (mode == LoadSceneMode.Single) foreach (var old in loaded.ToArray()) DoUnload(old, true);
            var d = NewData(key, keys.IndexOf(key));
            loaded.Add(d);
            var prev = loading; loading = d;
            Engine.BeginBuild();
            try { builders[key](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.EndBuild(); loading = prev; }
            if (mode == LoadSceneMode.Single) { SetActive(d); Time.levelLoad = Time.t; }
            var h = sceneLoaded;
            if (h != null) foreach (UnityAction<Scene, LoadSceneMode> a in h.GetInvocationList()) Engine.Safe(() => a(new Scene(d.handle), mode));
            if (!firstLoadDone) { firstLoadDone = true; RunInitMethods("AfterSceneLoad"); }
        }
        // [RuntimeInitializeOnLoadMethod] static methods run around the first scene load (attribute matched by name).
        static void RunInitMethods(string when)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var n = asm.GetName().Name;
                if (asm.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib") continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        foreach (var a in m.GetCustomAttributes(false))
                            if (a.GetType().Name == "RuntimeInitializeOnLoadMethodAttribute" && m.GetParameters().Length == 0
                                && (a.GetType().GetProperty("loadType")?.GetValue(a)?.ToString() ?? "AfterSceneLoad") == when)
                                Engine.Safe(() => m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null));
            }
        }
    }
}
