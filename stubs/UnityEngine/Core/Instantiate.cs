// Part of the engine stand-in: the deep copy behind Object.Instantiate (fields copied by reflection, references into the copy remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(object), typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var fs)) return fs;
                var l = new List<FieldInfo>();
                for (var k = t; k != null && !core.Contains(k); k = k.BaseType)
                    foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        // As Unity serializes: scripts' public and [SerializeField] fields; never [NonSerialized] ones.
                        if (!f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || k.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField), true))) l.Add(f);
                return fieldCache[t] = l.ToArray();
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            // Objects that are neither GameObjects nor components get a memberwise copy, so their
            // reference-typed fields such as lists and arrays stay shared with the original; Unity
            // copies their serialized data into new instances.
            if ((object)src == null) { var o = original.ShallowCopy(); o.destroyed = o.dying = false; o.name = original.name + "(Clone)"; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var comps = new List<Component>();
            GameObject root;
            Engine.BeginBuild();
            try
            {
                root = CopyTree(src, map, comps);
                foreach (var c in comps)
                    foreach (var f in Fields(c.GetType()))
                    {
                        object v = f.GetValue(c), nv = v is Delegate ? null : Value(v, map);
                        // Delegates and other unserializable objects are not copied: the copy keeps what its constructor made.
                        if ((v is Delegate || (ReferenceEquals(nv, v) && v != null && !(v is Object) && !(v is string) && !v.GetType().IsValueType))
                            && f.GetValue(map[c]) != null) continue;
                        f.SetValue(map[c], nv);
                    }
                root.name = src.name + "(Clone)";
                Transform t = root.tr, st = src.tr;
                if (pos.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = pos.Value; t.rotation = rot.Value;
                }
                else if (parent != null)
                {
                    if (worldStays) { t.lp = st.position; t.lr = st.rotation; }
                    t.SetParent(parent, worldStays);
                }
                else { t.lp = st.position; t.lr = st.rotation; }
            }
            finally { Engine.EndBuild(); }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<Component> comps)
        {
            var d = new GameObject(s.name);
            if (s.tr.GetType() != typeof(Transform)) d.AddComponent(s.tr.GetType());
            map[s] = d; map[s.tr] = d.tr; comps.Add(s.tr);
            d.selfActive = s.selfActive; d.tag = s.tag; d.layer = s.layer;
            d.tr.lp = s.tr.lp; d.tr.lr = s.tr.lr; d.tr.ls = s.tr.ls;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var dc = Engine.Attach(d, c.GetType());
                if (dc is Behaviour db) db.en = ((Behaviour)c).en;
                map[c] = dc; comps.Add(c);
            }
            foreach (var k in s.tr.kids)
            {
                var dk = CopyTree(k.go, map, comps).tr;
                dk.par = d.tr; d.tr.kids.Add(dk);
            }
            return d;
        }

        static bool Serializable(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System")) return true;
            return false;
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is MemberInfo) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                var na = (Array)a.Clone(); map[v] = na;
                if (!t.GetElementType().IsValueType) for (int i = 0; i < na.Length; i++) na.SetValue(Value(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t); map[v] = l;
                foreach (var e in (IList)v) l.Add(Value(e, map));
                return l;
            }
            if (Serializable(t))
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t); map[v] = n;
                foreach (var f in Fields(t)) f.SetValue(n, Value(f.GetValue(v), map));
                return n;
            }
            // Any other reference comes back as the very same instance, so a field of a
            // non-serializable class type ends up shared with the original wherever the copy's own
            // field was null; Unity does not copy such fields at all.
            return v;
        }
    }
}
