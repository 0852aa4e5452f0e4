// Part of the engine stand-in: AudioClip and AudioSource; nothing is heard, but a source plays for its clip's length in scaled simulated time (placeholder clips last 1 s).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        internal AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        float start = float.NaN, oneShotUntil = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => isActiveAndEnabled && (Time.time < oneShotUntil || (!float.IsNaN(start) && clip != null && (loop || Time.time - start < clip.length)));

        public void Play() => start = Time.time;
        public void Stop() { start = float.NaN; oneShotUntil = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) oneShotUntil = Mathf.Max(oneShotUntil, Time.time + clip.length);
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}
