// Part of the engine stand-in: UnityEngine.Object (identity, Unity null semantics, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public class Object
    {
        static int lastId;
        internal int id = System.Threading.Interlocked.Increment(ref lastId);
        internal bool destroyed, dying;
        string nm;
        /// <summary>
        /// In this stub the name can still be read and set after the object is destroyed. Unity
        /// throws MissingReferenceException for a destroyed object.
        /// </summary>
        public virtual string name { get => nm; set => nm = value; }
        public int GetInstanceID() => id;
        internal virtual bool Alive => !destroyed;
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = System.Threading.Interlocked.Increment(ref lastId); return o; }

        public override string ToString() => Alive ? name + " (" + GetType().FullName + ")" : "null";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive;
        public override int GetHashCode() => id;
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || !b.Alive;
            if ((object)b == null) return !a.Alive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => (object)o != null && o.Alive;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => SceneManager.Keep(target);

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in Engine.objects.ToArray())
            {
                if (g.isAsset || g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }
}
