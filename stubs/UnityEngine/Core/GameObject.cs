// Part of the engine stand-in: GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, isAsset;
        internal int sceneHandle;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            isAsset = Engine.assetDepth > 0;
            sceneHandle = isAsset ? 0 : SceneManager.NewObjectScene();
            tr = new Transform { go = this };
            comps.Add(tr);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws on setting a tag that is not
        /// defined, and throws in FindGameObjectsWithTag for one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer, while Unity logs an error for a value outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.par == null || tr.par.go.activeInHierarchy);
        public Scene scene => new Scene(tr.root.go.sceneHandle);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) { Debug.LogError("AddComponent asking for invalid type " + t); return null; }
            if (typeof(Transform).IsAssignableFrom(t)) return t.IsInstanceOfType(tr) ? tr : ReplaceTransform(t);
            foreach (var a in t.GetCustomAttributes(true))
                if (a.GetType().Name == "RequireComponent")
                {
                    var vals = a.GetType().GetFields().Where(f => f.FieldType == typeof(Type)).Select(f => f.GetValue(a))
                        .Concat(a.GetType().GetProperties().Where(p => p.PropertyType == typeof(Type)).Select(p => p.GetValue(a)));
                    foreach (Type r in vals) if (r != null && GetComponent(r) == null) AddComponent(r);
                }
            return Engine.Attach(this, t);
        }

        Component ReplaceTransform(Type t)
        {
            var old = tr;
            var n = (Transform)Activator.CreateInstance(t, true);
            n.go = this; n.lp = old.lp; n.lr = old.lr; n.ls = old.ls; n.par = old.par;
            n.kids.AddRange(old.kids);
            foreach (var k in n.kids) k.par = n;
            if (n.par != null) n.par.kids[n.par.kids.IndexOf(old)] = n;
            comps[comps.IndexOf(old)] = n;
            tr = n; old.destroyed = true;
            return n;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in comps) if (c.GetType().Name == type || c.GetType().FullName == type) return c; return null; }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var k in tr.kids.ToArray()) foreach (var g in k.go.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.Where(type.IsInstanceOfType)).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = tr; t != null; t = t.par)
                if (includeInactive || t.go.activeInHierarchy) { var c = t.go.GetComponent(type); if (c != null) return c; }
            return null;
        }

        static IEnumerable<GameObject> Live() => Engine.objects.ToArray().Where(g => !g.isAsset && !g.destroyed);
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rootOnly = name.StartsWith("/");
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash), rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (var g in Live())
            {
                if (g.name != first || (rootOnly && g.tr.par != null)) continue;
                var t = rest == null ? g.tr : g.tr.Find(rest);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var g in Tree(false)) any |= g.Send(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Send(string method, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (var c in comps.ToArray()) if (c is MonoBehaviour && c.Alive) any |= Engine.Call(c, method, value);
            return any;
        }
    }
}
