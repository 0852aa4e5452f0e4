/*
 * Base for video scenes: Start opens the current media item through VideoUtils and reports the
 * main asset as loaded once the player raises MetaDataReady. Escape closes the video and drops
 * that subscription.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using UniRx;

/// <summary>
/// 视频场景管理
/// </summary>
public abstract class VRVideoSceneManager : VRSceneManager
{
    private static VRVideoSceneManager instance = null;
    public static VRVideoSceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VRVideoSceneManager>();
            }
            return instance;
        }
    }

    private System.IDisposable mediaPlayerDisposable;

    public override void Escape()
    {
        base.Escape();
        VideoUtils.Instance.CloseVideo();
        // The subscription is created only in Start, so Escape can run before it exists.
        if (mediaPlayerDisposable != null)
        {
            mediaPlayerDisposable.Dispose();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    protected override void Start()
    {
        base.Start();
        VideoUtils.Instance.OpenVideo(PlayerManager.Instance.mediaInfo, VideoSourceType.Normal, true, true);
        mediaPlayerDisposable = VideoUtils.Instance.mediaPlayEvent.Subscribe(__ =>
        {
            // Other player events are ignored; only metadata arrival counts as the main asset
            // being loaded.
            if (__ == MediaPlayerEvent.EventType.MetaDataReady)
            {
                PlayerManager.Instance.MainAssetLoadComplete();
            }
        });
    }
}
