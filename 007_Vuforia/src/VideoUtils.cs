/*
 * Wraps an AVPro MediaPlayer that feeds one video surface. OpenVideo picks the display setup by
 * media type: a material with a video texture for flat video, or a stereo-aware mesh for 360
 * video. The setup comes from the sourceList entry matching the source type, and then the file or
 * URL is opened. Player events then drive the surface. Metadata triggers screen fitting for flat
 * video, the first frame shows the surface, and closing hides it. Every event is republished
 * through mediaPlayEvent. The remaining methods are thin playback controls that use millisecond
 * times and formatted text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenderHeads.Media.AVProVideo;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Used as the key into sourceList. A type with no entry makes the setup methods throw.
/// </summary>
public enum VideoSourceType
{
    Normal = 0,
    VR,
    _3D,
    VR_3D,
    _360,
    _360_3D
}

public class VideoUtils : MonoBehaviour
{

    public MediaPlayer mediaPlayer;
    public GameObject videoTarget;
    public List<VideoSourceInformation> sourceList = new List<VideoSourceInformation>();

    private static VideoUtils instance;

    public static VideoUtils Instance
    {
        get
        {
            // Looked up lazily. It stays null if no VideoUtils exists in the scene, and the lookup
            // repeats on the next access.
            if (instance == null)
            {
                instance = FindObjectOfType<VideoUtils>();
            }
            return instance;
        }
    }

    private enum RatioType
    {
        FitScreen=0,
    }

    public event Action onFirePlay;
    public event Action onFirePause;
    /// <summary>
    /// Created in Awake with Closing as its start value, so it is null before Awake runs.
    /// </summary>
    public ReactiveProperty<MediaPlayerEvent.EventType> mediaPlayEvent { get; private set; }

    /// <summary>
    /// 打开视频
    /// </summary>
    /// <param name="mediaInfo"></param>
    public void OpenVideo(MediaInfo mediaInfo,VideoSourceType sourceType=VideoSourceType.Normal,bool autoPlay=true,bool loop=true)
    {
        // Media types other than Video and _360Video skip surface setup and keep whatever was
        // configured before.
        switch (mediaInfo.mediaType)
        {
            case MediaType.Video:
                SetApplyToMaterial(sourceType);
                break;
            case MediaType._360Video:
                SetApplyToMesh(sourceType);
                break;
        }
        mediaPlayer.enabled = true;
        mediaPlayer.m_Loop = loop;
        mediaPlayer
            .OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, mediaInfo.url, autoPlay);
    }

    void Awake()
    {
        mediaPlayer.Events.AddListener(GetMediaEvents);
        mediaPlayEvent = new ReactiveProperty<MediaPlayerEvent.EventType>(MediaPlayerEvent.EventType.Closing);
    }

    void GetMediaEvents(MediaPlayer mediaPlayer, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
    {
        switch (eventType)
        {
            case MediaPlayerEvent.EventType.MetaDataReady:
                // Reads the type held by PlayerManager, not the event's player. Fitting waits for
                // this event because it reads the video's width and height.
                if (PlayerManager.Instance.mediaInfo.mediaType == MediaType.Video)
                {
                    Ratio(RatioType.FitScreen);
                }
                break;
            case MediaPlayerEvent.EventType.FirstFrameReady:
                videoTarget.SetActive(true);
                break;
            case MediaPlayerEvent.EventType.Closing:
                videoTarget.SetActive(false);
                break;
        }
        // Published after the visibility changes, so subscribers see the surface already shown or
        // hidden.
        mediaPlayEvent.Value = eventType;
    }

    /// <summary>
    /// 设置材质
    /// </summary>
    /// <param name="sourceType"></param>
    void SetApplyToMaterial(VideoSourceType sourceType)
    {
        // First throws InvalidOperationException when no entry has this source type.
        var information = sourceList.First(__ => __.videoSourceType == sourceType);
        var mesh = videoTarget.GetComponent<MeshRenderer>();
        mesh.material = information.material;
        var applyToMaterial = videoTarget.GetComponent<ApplyToMaterial>();
        applyToMaterial._material = information.material;
        applyToMaterial._texturePropertyName = information.texturePropertyName;
        applyToMaterial._media = mediaPlayer;
        applyToMaterial.enabled = true;
    }

    void SetApplyToMesh(VideoSourceType sourceType)
    {
        var information = sourceList.First(__ => __.videoSourceType == sourceType);
        var mesh = videoTarget.GetComponent<MeshRenderer>();
        mesh.material = information.material;
        // The 360 path hands the renderer to both UpdateStereoMaterial and ApplyToMesh, then
        // enables the renderer explicitly.
        var updateStereoMaterial = videoTarget.GetComponent<UpdateStereoMaterial>();
        updateStereoMaterial._renderer = mesh;
        updateStereoMaterial.enabled = true;
        var applyToMesh = videoTarget.GetComponent<ApplyToMesh>();
        applyToMesh._mesh = mesh;
        applyToMesh._media = mediaPlayer;
        applyToMesh.enabled = true;
        mesh.enabled = true;
    }

    void Ratio(RatioType ratioType)
    {
        // Example: 1920x1080 gives ratio 1.78. In an area 4 wide and 3 high the width fills at 4
        // and the height is 2.25, which fits. A 1080x1920 video would need height 7.1 > 3, so the
        // height is clamped to 3 and the width becomes about 1.69.
        var size = new Vector2(mediaPlayer.Info.GetVideoWidth(), mediaPlayer.Info.GetVideoHeight());

        var ratio = size.x / size.y;

        var distance = Vector3.Distance(videoTarget.transform.position, PlayerManager.Instance.Position());
        // Corners of the visible area at the surface's distance from the player. Corners 0–1 give
        // the width and corners 0–2 the height.
        var corners = Helper.GetCorners(distance);
        var scale = Vector2.zero;
        switch (ratioType)
        {
            case RatioType.FitScreen:
                scale.x = Vector3.Distance(corners[0], corners[1]);
                scale.y = scale.x / ratio;
                if (scale.y > Vector3.Distance(corners[0], corners[2]))
                {
                    scale.y = Vector3.Distance(corners[0], corners[2]);
                    scale.x = scale.y * ratio;
                }
                break;
        }
        // Assigning a Vector2 sets z to 0.
        videoTarget.transform.localScale = scale;
    }

    #region Controls

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        // Only a playing video is paused, and only then is onFirePause raised, so repeated calls
        // fire the event once.
        if (mediaPlayer.Control.IsPlaying())
        {
            mediaPlayer.Pause();
            if (onFirePause != null)
                onFirePause();
        }
    }

    public bool IsPaused()
    {
        return mediaPlayer.Control.IsPaused();
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        // Only a paused video is resumed, and only then is onFirePlay raised.
        if (mediaPlayer.Control.IsPaused())
        {
            mediaPlayer.Play();
            if (onFirePlay != null)
                onFirePlay();
        }
    }

    public bool IsPlaying()
    {
        return mediaPlayer.Control.IsPlaying();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseVideo()
    {
        mediaPlayer.CloseVideo();
    }

    /// <summary>
    /// 当前时间
    /// </summary>
    /// <returns></returns>
    public float CurrentTime()
    {
        return mediaPlayer.Control.GetCurrentTimeMs();
    }

    /// <summary>
    /// 当前时间（格式化）
    /// </summary>
    /// <returns></returns>
    public string FormatCurrentTime()
    {
        return FormatTime(CurrentTime() / 1000);
    }

    /// <summary>
    /// 时长
    /// </summary>
    /// <returns></returns>
    public float DurationTime()
    {
        return mediaPlayer.Info.GetDurationMs();
    }

    /// <summary>
    /// 时长（格式化）
    /// </summary>
    /// <returns></returns>
    public string FormatDurationTime()
    {
        return FormatTime(DurationTime()/1000) ;
    }

    private string FormatTime(float time)
    {
        // Example: 3725.6 s is rounded to 3726 s, which gives 1 hour, then 2 minutes from the
        // remaining 126 s, then 6, producing "1:02:06". Under an hour the hour part is left out, as in
        // "02:06".
        time = Mathf.Round(time);
        var countedSeconds = 0f;
        var hours = Mathf.FloorToInt(time / 3600);
        countedSeconds += hours * 60 * 60;
        var minutes = Mathf.FloorToInt((time - countedSeconds) / 60);
        countedSeconds += minutes * 60;
        var seconds = Mathf.RoundToInt(time - countedSeconds);

        var returnStr = minutes.ToString("00") + ":" + seconds.ToString("00");
        if (hours > 0)
            returnStr = hours + ":" + returnStr;
        return returnStr;
    }

    /// <summary>
    /// 进度值
    /// </summary>
    /// <returns></returns>
    public float Progress()
    {
        // Both values are in milliseconds, so the result runs from 0 to 1. A zero duration gives a
        // non-finite float.
        return CurrentTime() / DurationTime();
    }

    /// <summary>
    /// 跳转
    /// </summary>
    /// <param name="progress"></param>
    public void SeekVideo(float progress)
    {
        // Expects a value from 0 to 1. For example, 0.5 of a 120000 ms video seeks to 60000 ms.
        mediaPlayer.Control.SeekFast(progress * DurationTime());
    }

    public void SetVolume(float value)
    {
        mediaPlayer.Control.SetVolume(value);
    }

    #endregion

}
