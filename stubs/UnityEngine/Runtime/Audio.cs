// Part of the engine stand-in: AudioClip and AudioSource; nothing is heard, but a source plays for its clip's length in scaled simulated time (placeholder clips last 1 s).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get; internal set; } = 44100;
        public int samples => (int)(length * frequency);
        internal AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        float start = float.NaN, pausedAt = float.NaN, oneShotUntil = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        float Rate => Mathf.Max(Mathf.Abs(pitch), 1e-6f);
        float Elapsed => (float.IsNaN(pausedAt) ? Time.time : pausedAt) - start;
        bool Started => !float.IsNaN(start) && clip != null && (loop || Elapsed * Rate < clip.length);

        public bool isPlaying => isActiveAndEnabled && ((Started && float.IsNaN(pausedAt)) || Time.time < oneShotUntil);

        public float time
        {
            get { if (!Started) return 0f; float t = Elapsed * Rate; return loop ? t % clip.length : t; }
            set { start = (float.IsNaN(pausedAt) ? Time.time : pausedAt) - value / Rate; }
        }

        public void Play() { start = Time.time; pausedAt = float.NaN; }
        public void Stop() { start = pausedAt = float.NaN; oneShotUntil = float.NegativeInfinity; }
        public void Pause() { if (Started && float.IsNaN(pausedAt)) pausedAt = Time.time; }
        public void UnPause() { if (!float.IsNaN(pausedAt)) { start += Time.time - pausedAt; pausedAt = float.NaN; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotUntil = Mathf.Max(oneShotUntil, Time.time + clip.length / Rate);
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}
