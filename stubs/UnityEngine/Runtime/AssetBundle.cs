// Part of the engine stand-in: UnityEngine.AssetBundle, reading the JSON bundle format of design.md (scenes and assets as object descriptions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> open = new List<AssetBundle>();
        string file;
        JObject scenes, assets;
        readonly Dictionary<string, Object> built = new Dictionary<string, Object>();

        public bool isStreamedSceneAssetBundle => scenes.Count > 0;

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            // Bundles count as the same only by full path here, so one file copied to another path
            // loads a second time, whereas Unity refuses a second bundle holding the same internal
            // files wherever it is loaded from.
            if (open.Any(b => b.file == full)) { Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            JObject json;
            try { json = JObject.Parse(File.ReadAllText(full)); }
            catch (Exception) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var b = new AssetBundle { file = full, name = Path.GetFileName(path), scenes = json["scenes"] as JObject ?? new JObject(), assets = json["assets"] as JObject ?? new JObject() };
            open.Add(b);
            foreach (var scene in b.scenes.Properties())
            {
                var descs = scene.Value as JArray;
                SceneManager.RegisterSceneBuilder(scene.Name, () =>
                {
                    if (!open.Contains(b)) { Debug.LogError("Scene '" + scene.Name + "' couldn't be loaded because the AssetBundle has been unloaded."); return; }
                    new Builder(b).Build(descs.Cast<JObject>());
                });
            }
            return b;
        }

        public string[] GetAllAssetNames() => assets.Properties().Select(p => p.Name.ToLowerInvariant()).ToArray();
        public string[] GetAllScenePaths() => scenes.Properties().Select(p => p.Name).ToArray();

        // Full path or bare file name, with or without extension, in any case.
        string Key(string name)
        {
            var keys = assets.Properties().Select(p => p.Name).ToArray();
            bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            return keys.FirstOrDefault(k => Same(k, name)) ?? keys.FirstOrDefault(k => Same(Path.GetFileName(k), name) || Same(Path.GetFileNameWithoutExtension(k), name));
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Builder.Cast(Asset(name), type);

        internal Object Asset(string name)
        {
            var key = Key(name);
            if (key == null) return null;
            if (built.TryGetValue(key, out var o)) return o;
            var desc = (JObject)assets[key];
            var kind = (string)desc["kind"];
            if (kind == null) return Engine.BuildAsset(() => new Builder(this, key).Build(new[] { desc })[0]);
            return built[key] = new Builder(this).Art(desc);
        }

        internal static Object AnyAsset(AssetBundle first, string name) =>
            new[] { first }.Concat(open).Where(b => b != null && open.Contains(b)).Select(b => b.Asset(name)).FirstOrDefault(a => a != null);

        public void Unload(bool unloadAllLoadedObjects)
        {
            open.Remove(this);
            if (unloadAllLoadedObjects) foreach (var o in built.Values) DestroyImmediate(o);
            built.Clear();
        }

        // Turns object descriptions into GameObjects: first the objects and their components, then the fields, so that
        // "#path" and "@asset" references may point forward.
        sealed class Builder
        {
            readonly AssetBundle bundle;
            readonly string assetKey;
            readonly List<GameObject> roots = new List<GameObject>();
            readonly List<(object target, JObject fields)> todo = new List<(object, JObject)>();

            public Builder(AssetBundle bundle, string assetKey = null) { this.bundle = bundle; this.assetKey = assetKey; }

            public List<GameObject> Build(IEnumerable<JObject> descs)
            {
                foreach (var d in descs) roots.Add(Create(d, null));
                if (assetKey != null) bundle.built[assetKey] = roots[0];
                foreach (var (target, fields) in todo) Assign(target, fields, "type");
                return roots;
            }

            GameObject Create(JObject d, Transform parent)
            {
                var go = new GameObject((string)d["name"] ?? "GameObject");
                var t = go.transform;
                if (parent != null) t.SetParent(parent, false);
                if (d["position"] != null) t.localPosition = (Vector3)Value(d["position"], typeof(Vector3));
                if (d["rotation"] != null) t.localEulerAngles = (Vector3)Value(d["rotation"], typeof(Vector3));
                if (d["scale"] != null) t.localScale = (Vector3)Value(d["scale"], typeof(Vector3));
                if (d["tag"] != null) go.tag = (string)d["tag"];
                var layer = d["layer"];
                if (layer != null) go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
                var claimed = new HashSet<Component>();
                foreach (JObject c in d["components"] as JArray ?? new JArray())
                {
                    var type = FindType((string)c["type"]);
                    if (type == null) { Debug.LogError("Unknown component type " + c["type"] + " on " + go.name); continue; }
                    var comp = go.GetComponents(type).FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
                    if (comp == null) continue;
                    claimed.Add(comp);
                    todo.Add((comp, c));
                }
                foreach (JObject k in d["children"] as JArray ?? new JArray()) Create(k, go.transform);
                if (d["active"] != null) go.SetActive((bool)d["active"]);
                return go;
            }

            static Type FindType(string name)
            {
                if (string.IsNullOrEmpty(name)) return null;
                var t = Type.GetType(name);
                if (t != null) return t;
                var bare = name.Split(',')[0].Trim();
                return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(bare) ?? a.GetType("UnityEngine." + bare)).FirstOrDefault(x => x != null);
            }

            public Object Art(JObject d)
            {
                var kind = (string)d["kind"];
                var type = FindType("UnityEngine." + kind);
                var o = type == null ? null : Resources.Placeholder((string)d["name"] ?? "", type);
                if (o == null) Debug.LogError("Unknown asset kind " + kind);
                else Assign(o, d, "kind", "name");
                return o;
            }

            void Assign(object target, JObject fields, params string[] skip)
            {
                foreach (var p in fields.Properties())
                {
                    if (skip.Contains(p.Name)) continue;
                    try
                    {
                        if (!SetMember(target, p.Name, p.Value)) Debug.LogWarning("No field " + p.Name + " on " + target.GetType().FullName);
                    }
                    catch (Exception e) { Debug.LogError("Can't set " + target.GetType().Name + "." + p.Name + ": " + e.Message); }
                }
            }

            /// <summary>
            /// Unity's deserializer writes only serialized fields, but this sets any field of the
            /// type or its base types, public or private, and also calls property setters, so a
            /// setter's side effects run while the object is built.
            /// </summary>
            bool SetMember(object target, string name, JToken value)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var k = target.GetType(); k != null && k != typeof(object); k = k.BaseType)
                {
                    var f = k.GetField(name, all);
                    if (f != null) { f.SetValue(target, Value(value, f.FieldType)); return true; }
                    var pr = k.GetProperty(name, all);
                    if (pr != null && pr.SetMethod != null) { pr.SetValue(target, Value(value, pr.PropertyType)); return true; }
                }
                return false;
            }

            GameObject FindPath(string path)
            {
                foreach (var r in roots)
                {
                    if (path == r.name) return r;
                    if (path.StartsWith(r.name + "/")) { var t = r.transform.Find(path.Substring(r.name.Length + 1)); if (t != null) return t.gameObject; }
                }
                var inAsset = assetKey != null && roots.Count > 0 ? roots[0].transform.Find(path) : null;
                if (inAsset == null) Debug.LogError("No object at #" + path);
                return inAsset?.gameObject;
            }

            internal static Object Cast(Object o, Type type)
            {
                if (o == null || type.IsInstanceOfType(o)) return o;
                var go = o as GameObject ?? (o as Component)?.gameObject;
                if (go != null && type == typeof(GameObject)) return go;
                if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return Resources.Convert(o, type);
            }

            object Value(JToken v, Type t)
            {
                if (v == null || v.Type == JTokenType.Null) return null;
                if (v.Type == JTokenType.String)
                {
                    var s = (string)v;
                    if (s.StartsWith("#") && typeof(Object).IsAssignableFrom(t)) return Cast(FindPath(s.Substring(1)), t);
                    if (s.StartsWith("@") && typeof(Object).IsAssignableFrom(t)) return Cast(AnyAsset(bundle, s.Substring(1)), t);
                    if (typeof(Object).IsAssignableFrom(t)) return Resources.Placeholder(s, t);
                    if (t.IsEnum) return Enum.Parse(t, s, true);
                    if (t == typeof(LayerMask)) return (LayerMask)LayerMask.GetMask(s.Split(',').Select(x => x.Trim()).ToArray());
                }
                if (typeof(Object).IsAssignableFrom(t) && v is JObject art) return Art(art);
                if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var items = (v as JArray ?? new JArray(v)).Select(x => Value(x, et)).ToArray();
                    var arr = Array.CreateInstance(et, items.Length);
                    Array.Copy(items, arr, items.Length);
                    return t.IsArray ? arr : Activator.CreateInstance(t, arr);
                }
                if (typeof(UnityEventBase).IsAssignableFrom(t)) return Event(v, t);
                if (v is JArray a && t.IsValueType)
                {
                    var f = a.Select(x => (float)x).ToArray();
                    if (t == typeof(Quaternion) && f.Length == 3) return Quaternion.Euler(f[0], f[1], f[2]);
                    var ctor = t.GetConstructor(f.Select(_ => typeof(float)).ToArray());
                    if (ctor != null) return ctor.Invoke(f.Cast<object>().ToArray());
                }
                if (v is JObject o && !t.IsPrimitive && t != typeof(string))
                {
                    var inst = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || t.IsValueType
                        ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                    Assign(inst, o);
                    return inst;
                }
                if (t.IsEnum) return Enum.ToObject(t, (long)v);
                if (t == typeof(LayerMask)) return (LayerMask)(int)v;
                return v.ToObject(t);
            }

            // A UnityEvent wired in the inspector: [{"target": "#path", "component"?: "Type", "method": "Name", "argument"?: value}].
            object Event(JToken v, Type t)
            {
                var ev = (UnityEventBase)Activator.CreateInstance(t, true);
                // Only UnityEvent without arguments gets calls wired here; a generic UnityEvent
                // with arguments comes back empty, whereas Unity wires inspector calls on those as
                // well.
                if (!(ev is UnityEvent e)) { Debug.LogWarning("Only argument-less UnityEvents can be wired: " + t.Name); return ev; }
                foreach (JObject call in v as JArray ?? new JArray(v))
                {
                    var go = FindPath(((string)call["target"] ?? "#").Substring(1));
                    var compName = (string)call["component"];
                    object target = compName == null ? go : (object)go?.GetComponent(compName);
                    string method = (string)call["method"];
                    var m = target?.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (call["argument"] != null ? 1 : 0));
                    if (m == null) { Debug.LogError("No method " + method + " on #" + call["target"]); continue; }
                    var args = m.GetParameters().Select(p => Value(call["argument"], p.ParameterType)).ToArray();
                    // Each call becomes a runtime listener added through AddListener, whereas
                    // Unity keeps inspector-wired calls as persistent listeners, which its
                    // RemoveAllListeners does not remove.
                    e.AddListener(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
                }
                return ev;
            }
        }
    }
}
