/*
 * Drives the single-screen normal video overlay. The controls start visible. Once the player has
 * metadata, Update shows them on any touch and hides them 1.5 seconds after playback continues
 * with no touch; a paused video keeps the current state. Showing or hiding also switches the
 * settings manager's buttons. Escape unsubscribes everything and clears initOver, which stops
 * Update from touching the controls.
 */
using RenderHeads.Media.AVProVideo;
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// 普通模式控制器
/// </summary>
public class VideoNormalControllerSingle : MonoBehaviour
{
    /// <summary>
    /// 播放暂停按钮
    /// </summary>
    public VideoPlayPause playPuaseButton;

    /// <summary>
    /// 亮度按钮
    /// </summary>
    public VideoLight lightButton;

    /// <summary>
    /// 音量按钮
    /// </summary>
    public VideoVolume volumeButton;

    /// <summary>
    /// 视频时间组件
    /// </summary>
    public VideoTime time;

    /// <summary>
    /// 视频初始化监听
    /// </summary>
    private IDisposable mediapDisposable;

    /// <summary>
    /// 是否刷新计时
    /// </summary>
    private bool isInvisibleTime;

    /// <summary>
    /// 初始化完成
    /// </summary>
    private bool initOver = false;

    /// <summary>
    /// 控制器显示
    /// </summary>
    private bool controllerVisible = true;

    /// <summary>
    /// 释放所有资源
    /// </summary>
    public void Escape()
    {
        AllDisposable();
        // Clearing initOver makes Update return early, so touches no longer reshow the controls
        // after Escape.
        initOver = false;
        // Set directly, so the controls' Active state is not changed here.
        controllerVisible = false;
        //停止隐藏计时
        StopInvisible();
    }

    private void Start()
    {
        //当视频加载完成，需要设置视频控制器
        mediapDisposable = VideoUtils.Instance.mediaPlayEvent.Subscribe(__ =>
        {
            //加载完成
            if (__ == MediaPlayerEvent.EventType.MetaDataReady || !initOver && VideoUtils.Instance.mediaPlayer.Control.HasMetaData())
            {
                //设置时间
                time.SetAllTime(VideoUtils.Instance.FormatDurationTime());
                // Same condition as the large-screen controller: any event counts while initOver
                // is false if the player already has metadata, covering metadata that arrived
                // before this subscription.
                initOver = true;
            }
        });
        playPuaseButton.SetDefaultState(true);
        playPuaseButton.onFirePlay += PlayOnClick;
        playPuaseButton.onFirePause += PauseOnClick;

        //光亮
        lightButton.lightValue = PlayerManager.Instance.connectManager.LoadLight();
        lightButton.SetControllerValue(PlayerManager.Instance.connectManager.LoadLight());
        lightButton.onFireEnabled += LightEnalbed;
        lightButton.onFireProgress += LightProgress;
        //音量
        volumeButton.volumeValue = PlayerManager.Instance.connectManager.LoadVolume();
        volumeButton.onFireEnabled += VolumeEnalbed;
        volumeButton.onFireProgress += VolumeProgress;
        //时间
        time.seek += SeekVideo;
    }

    private void Update()
    {
        // Nothing reacts to touches until the duration is known.
        if (!initOver)
        {
            return;
        }
        //点击到屏幕
        if (Input.touchCount > 0)
        {
            // A touch cancels a running hide timer and clears isInvisibleTime, so a later frame
            // without a touch can start a new one.
            StopInvisible();
            SetControllerVisible(true);
        }
        else if (VideoUtils.Instance.IsPlaying())
        {
            // Called on every playing frame without a touch. The isInvisibleTime guard keeps the
            // first 1.5 second timer running instead of restarting it. After the timer fires the
            // flag stays set, so no new timer starts until a touch clears it.
            StartInvisible();
        }

        // Time text and progress update only while the controls are shown.
        if (!controllerVisible)
        {
            return;
        }
        time.SetCurrentTime(VideoUtils.Instance.FormatCurrentTime());
        time.SetProgress(VideoUtils.Instance.Progress());
    }

    private void PlayOnClick()
    {
        //播放视频
        VideoUtils.Instance.Play();
    }

    private void PauseOnClick()
    {
        //暂停视频
        VideoUtils.Instance.Pause();
    }

    private void LightEnalbed(bool enabled)
    {

    }

    private void LightProgress(float progress)
    {
        PlayerManager.Instance.connectManager.SetLightAction(progress);
    }

    private void VolumeEnalbed(bool enalbed)
    {

    }

    private void VolumeProgress(float progress)
    {
        PlayerManager.Instance.connectManager.SetVolumeAction(progress);
    }

    private void SeekVideo(float progress)
    {
        VideoUtils.Instance.SeekVideo(progress);
    }

    private void RotateOnFire()
    {
        PlayerManager.Instance.SwitchRotate();
    }

    private void AllDisposable()
    {
        // Runs from both Escape and OnDestroy; the repeated event removals have no effect.
        StopInvisible();
        if (mediapDisposable != null)
        {
            mediapDisposable.Dispose();
        }
        playPuaseButton.onFirePlay -= PlayOnClick;
        playPuaseButton.onFirePause -= PauseOnClick;

        lightButton.onFireEnabled -= LightEnalbed;
        lightButton.onFireProgress -= LightProgress;
        volumeButton.onFireEnabled -= VolumeEnalbed;
        volumeButton.onFireProgress -= VolumeProgress;
        time.seek -= SeekVideo;
    }

    private void OnDestroy()
    {
        AllDisposable();
    }

    private void StartInvisible()
    {
        if (isInvisibleTime)
        {
            return;
        }
        isInvisibleTime = true;
        Invoke("SetControllerInvisible", 1.5f);
    }

    private void StopInvisible()
    {
        isInvisibleTime = false;
        CancelInvoke("SetControllerInvisible");
    }

    private void SetControllerInvisible()
    {
        SetControllerVisible(false);
    }

    private void SetControllerVisible(bool visible)
    {
        if (controllerVisible == visible)
        {
            return;
        }
        controllerVisible = visible;
        playPuaseButton.Active(visible);
        lightButton.Active(visible);
        volumeButton.Active(visible);
        time.Active(visible);

        // Unlike the large-screen controller, this also shows and hides the scene's settings
        // buttons together with the video controls.
        PlayerManager.Instance.settingManager.ButtonsActive(visible);
    }
}
