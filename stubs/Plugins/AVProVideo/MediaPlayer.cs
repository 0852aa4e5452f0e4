// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo): MediaPlayer opens a file or URL, raises its events on later frames, takes the
// duration from the MP4 'mvhd' header and advances the playback time with the engine's simulated time.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None = 0, LoadFailed = 100, DecodeFailed = 200 }

    [Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType { MetaDataReady, ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Closing, Error, SubtitleChange, Stalled, Unstalled }
    }

    public interface IMediaControl
    {
        bool IsPlaying();
        bool IsPaused();
        bool IsFinished();
        void SeekFast(float timeMs);
        float GetCurrentTimeMs();
        void SetVolume(float volume);
        bool HasMetaData();
        ErrorCode GetLastError();
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
        int GetVideoWidth();
        int GetVideoHeight();
    }

    /// <summary>
    /// In this stub no frames are decoded and no texture is produced; playback time only advances
    /// with unscaled frame time. AVPro Video decodes the video and gives its frames as a texture.
    /// </summary>
    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        public enum FileLocation { AbsolutePathOrURL, RelativeToProjectFolder, RelativeToStreamingAssetsFolder, RelativeToDataFolder, RelativeToPeristentDataFolder }

        public FileLocation m_VideoLocation = FileLocation.RelativeToStreamingAssetsFolder;
        public string m_VideoPath;
        public bool m_AutoStart = true;
        public bool m_Loop;
        [SerializeField] MediaPlayerEvent m_events;

        // 0 closed; 1 opening (waiting for the header); 2 metadata read; 3 first frame shown; -1 failed.
        int stage, openFrame;
        bool autoPlay, playing, paused, finished, started;
        float durationMs, timeMs, volume = 1f;
        int width, height;
        ErrorCode lastError;
        WWW download;

        public MediaPlayerEvent Events => m_events ??= new MediaPlayerEvent();
        public IMediaControl Control => this;
        public IMediaInfo Info => this;

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            CloseVideo();
            m_VideoLocation = location; m_VideoPath = path; m_AutoStart = autoPlay;
            this.autoPlay = autoPlay;
            lastError = ErrorCode.None;
            stage = 1; openFrame = Time.frameCount;
            var full = Resolve(location, path);
            if (full.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || full.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                download = new WWW(full);
            return true;
        }

        static string Resolve(FileLocation location, string path)
        {
            path ??= "";
            switch (location)
            {
                case FileLocation.RelativeToStreamingAssetsFolder: return Path.Combine(Application.streamingAssetsPath, path);
                case FileLocation.RelativeToDataFolder: return Path.Combine(Application.dataPath, path);
                case FileLocation.RelativeToPeristentDataFolder: return Path.Combine(Application.persistentDataPath, path);
                default: return path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(path.Substring(7)) : path;
            }
        }

        public void CloseVideo()
        {
            bool wasOpen = stage != 0;
            download?.Dispose();
            download = null;
            stage = 0; playing = paused = finished = started = false;
            timeMs = durationMs = 0f; width = height = 0;
            if (wasOpen) Raise(MediaPlayerEvent.EventType.Closing, ErrorCode.None);
        }

        void Update()
        {
            switch (stage)
            {
                case 1:
                    if (Time.frameCount == openFrame) return;
                    byte[] header;
                    if (download != null)
                    {
                        if (!download.isDone) return;
                        header = string.IsNullOrEmpty(download.error) ? download.bytes : null;
                    }
                    else
                    {
                        var file = Resolve(m_VideoLocation, m_VideoPath);
                        header = File.Exists(file) ? File.ReadAllBytes(file) : null;
                    }
                    if (header == null) { stage = -1; lastError = ErrorCode.LoadFailed; Raise(MediaPlayerEvent.EventType.Error, lastError); return; }
                    ReadHeader(header);
                    stage = 2;
                    Raise(MediaPlayerEvent.EventType.MetaDataReady, ErrorCode.None);
                    Raise(MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
                    if (autoPlay) Play();
                    return;
                case 2:
                    stage = 3;
                    Raise(MediaPlayerEvent.EventType.FirstFrameReady, ErrorCode.None);
                    return;
                case 3:
                    if (!playing) return;
                    timeMs += Time.unscaledDeltaTime * 1000f;
                    if (timeMs < durationMs) return;
                    if (m_Loop && durationMs > 0f) { timeMs %= durationMs; return; }
                    timeMs = durationMs; playing = false; finished = true;
                    Raise(MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
                    return;
            }
        }

        void Raise(MediaPlayerEvent.EventType type, ErrorCode code)
        {
            try { Events.Invoke(this, type, code); } catch (Exception e) { Debug.LogException(e); }
        }

        // Duration from the 'mvhd' box (version 0: 32-bit timescale and duration, version 1: 64-bit times); the frame size from the first 'tkhd'
        // box with a picture (16.16 fixed point), or 1920x1080 when the file carries none.
        void ReadHeader(byte[] data)
        {
            int at = Find(data, "mvhd");
            if (at >= 0 && at + 4 < data.Length)
            {
                bool v1 = data[at + 4] == 1;
                int p = at + 8 + (v1 ? 16 : 8);
                if (p + (v1 ? 12 : 8) <= data.Length)
                {
                    ulong timescale = Read(data, p, 4), duration = Read(data, p + 4, v1 ? 8 : 4);
                    durationMs = timescale == 0 ? 0f : (float)(duration * 1000.0 / timescale);
                }
            }
            width = 1920; height = 1080;
            for (int t = Find(data, "tkhd"); t >= 0; t = Find(data, "tkhd", t + 4))
            {
                int p = t + 8 + (data[t + 4] == 1 ? 32 : 20) + 52;
                if (p + 8 > data.Length) break;
                int w = (int)(Read(data, p, 4) >> 16), h = (int)(Read(data, p + 4, 4) >> 16);
                if (w > 0 && h > 0) { width = w; height = h; break; }
            }
        }

        static int Find(byte[] data, string tag, int from = 0)
        {
            var b = Encoding.ASCII.GetBytes(tag);
            for (int i = from; i + 4 <= data.Length; i++)
                if (data[i] == b[0] && data[i + 1] == b[1] && data[i + 2] == b[2] && data[i + 3] == b[3]) return i;
            return -1;
        }

        static ulong Read(byte[] data, int at, int n) { ulong v = 0; for (int i = 0; i < n; i++) v = (v << 8) | data[at + i]; return v; }

        public void Play()
        {
            if (stage < 2) { autoPlay = true; return; }
            if (finished) { timeMs = 0f; finished = false; }
            playing = true; paused = false;
            if (!started) { started = true; Raise(MediaPlayerEvent.EventType.Started, ErrorCode.None); }
        }
        public void Pause() { if (stage < 2) { autoPlay = false; return; } if (playing) { playing = false; paused = true; } }

        bool IMediaControl.IsPlaying() => playing;
        bool IMediaControl.IsPaused() => paused;
        bool IMediaControl.IsFinished() => finished;
        void IMediaControl.SeekFast(float ms) { timeMs = Mathf.Clamp(ms, 0f, durationMs); if (timeMs < durationMs) finished = false; }
        float IMediaControl.GetCurrentTimeMs() => timeMs;
        /// <summary>
        /// In this stub the volume is only stored, and no sound is played; in AVPro Video it sets
        /// the audio volume of the playback.
        /// </summary>
        void IMediaControl.SetVolume(float v) => volume = Mathf.Clamp01(v);
        bool IMediaControl.HasMetaData() => stage >= 2;
        ErrorCode IMediaControl.GetLastError() => lastError;
        float IMediaInfo.GetDurationMs() => durationMs;
        int IMediaInfo.GetVideoWidth() => width;
        int IMediaInfo.GetVideoHeight() => height;
    }

    /// <summary>
    /// ApplyToMaterial, ApplyToMesh and UpdateStereoMaterial have empty bodies in this stub. In
    /// AVPro Video the first two put the player's video texture on a material or on a mesh's
    /// renderer, and UpdateStereoMaterial updates a stereo material as the camera moves.
    /// </summary>
    public class ApplyToMaterial : MonoBehaviour
    {
        public Material _material;
        public string _texturePropertyName = "_MainTex";
        public MediaPlayer _media;
    }

    public class ApplyToMesh : MonoBehaviour
    {
        public Renderer _mesh;
        public MediaPlayer _media;
    }

    public class UpdateStereoMaterial : MonoBehaviour
    {
        public Renderer _renderer;
    }
}
