// Part of the engine stand-in: the legacy Animation component (clips play for their length in scaled simulated time; placeholder clips last 1 s), AnimationClip, AnimationState, WrapMode, AnimationCurve and ParticleSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public AnimationClip() { name = ""; }
    }

    [Serializable]
    public class AnimationState
    {
        internal float start = float.NaN;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;
        internal bool Loops(Animation a)
        {
            var w = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : a.wrapMode;
            return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever;
        }
        internal bool Playing(Animation a) => !float.IsNaN(start) && (Loops(a) || time < length);
        public float time
        {
            // The elapsed time since start is multiplied by the current speed's size at every
            // read, so changing speed mid-play jumps the time (setting 0 makes it 0) and a
            // negative speed still runs forward, whereas in Unity speed only changes the rate from
            // the current time and a negative speed plays the clip backward.
            get => float.IsNaN(start) ? 0f : (Time.time - start) * Mathf.Abs(speed);
            set => start = Time.time - value / Mathf.Max(Mathf.Abs(speed), 1e-6f);
        }
        public float normalizedTime { get => time / length; set => time = value * length; }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        // Stand-in only: the clips a scene or bundle description lists for this component.
        public AnimationClip[] clips { get => states.Select(s => s.clip).ToArray(); set { foreach (var c in value) AddClip(c, c.name); if (clip == null && value.Length > 0) clip = value[0]; } }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public bool isPlaying => isActiveAndEnabled && states.Any(s => s.Playing(this));
        public bool IsPlaying(string name) { var s = this[name]; return s != null && isActiveAndEnabled && s.Playing(this); }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            if (clip != null && this[clip.name] == null) AddClip(clip, clip.name);
            var s = this[animation];
            if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            Stop();
            s.start = Time.time;
            return true;
        }
        public void Stop() { foreach (var s in states) s.start = float.NaN; }

        void OnEnable() { if (playAutomatically) Play(); }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    // Cubic Hermite between keys; held at the first and last key outside them (clamped wrap).
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        float start = float.NaN;
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => !float.IsNaN(start) && gameObject.activeInHierarchy && (loop || Time.time - start < duration);

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.start = Time.time; }
        /// <summary>
        /// The stopBehavior argument is ignored and no particles exist, so every stop ends play at
        /// once, whereas in Unity StopEmitting lets live particles finish and only
        /// StopEmittingAndClear removes them.
        /// </summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { foreach (var p in Systems(withChildren)) p.start = float.NaN; }
    }
}
