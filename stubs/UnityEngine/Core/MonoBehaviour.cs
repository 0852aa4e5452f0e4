// Part of the engine stand-in: MonoBehaviour (coroutines, Invoke by name, print) and the Invoke scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.Method(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutines.Start(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.StopWhere(c => ReferenceEquals(c.owner, this) && ReferenceEquals(c.routine, routine));
        public void StopCoroutine(Coroutine routine) => Coroutines.StopWhere(c => ReferenceEquals(c, routine) && ReferenceEquals(c.owner, this));
        public void StopCoroutine(string methodName) => Coroutines.StopWhere(c => ReferenceEquals(c.owner, this) && c.method == methodName);
        public void StopAllCoroutines() => Coroutines.StopWhere(c => ReferenceEquals(c.owner, this));

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
        /// <summary>
        /// This stub accepts a repeat rate of zero, and Run then calls the method every frame.
        /// Unity throws an exception for repeat rates that small.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => Invokes.Cancel(this, null);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
        public bool IsInvoking() => Invokes.list.Exists(i => !i.dead && ReferenceEquals(i.owner, this));
        public bool IsInvoking(string methodName) => Invokes.list.Exists(i => !i.dead && ReferenceEquals(i.owner, this) && i.name == methodName);
    }

    internal static class Invokes
    {
        internal sealed class Entry { public MonoBehaviour owner; public string name; public double due; public float rate; public bool dead; }
        internal static readonly List<Entry> list = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string name, float delay, float rate) =>
            list.Add(new Entry { owner = mb, name = name, due = Time.t + Math.Max(0f, delay), rate = rate });
        internal static void Cancel(MonoBehaviour mb, string name)
        {
            foreach (var i in list) if (ReferenceEquals(i.owner, mb) && (name == null || i.name == name)) i.dead = true;
        }
        internal static void Run()
        {
            foreach (var i in list.ToArray())
            {
                if (i.dead) continue;
                if (!i.owner.Alive) { i.dead = true; continue; }
                if (Time.t + 1e-6 < i.due) continue;
                if (i.rate >= 0) i.due += i.rate; else i.dead = true;
                if (!Engine.Call(i.owner, i.name))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
            }
            list.RemoveAll(i => i.dead);
        }
    }
}
