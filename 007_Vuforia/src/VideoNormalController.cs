/*
 * Drives the large-screen normal video overlay: play/pause, light, volume, time and rotate
 * controls placed below the video. Pointer enter and exit are ignored until the player has
 * metadata; then the controller height is set and the total time is shown. Entering shows all
 * controls, and leaving hides them 1.5 seconds later unless a light or volume panel is open.
 * Closing a panel while the pointer is outside hides them at once. While the controls are visible,
 * Update refreshes the current time and progress.
 */
using RenderHeads.Media.AVProVideo;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;


/// <summary>
/// 普通模式控制器
/// </summary>
public class VideoNormalController : MonoBehaviour
{
    /// <summary>
    /// 控制器父物体
    /// </summary>
    public GameObject controller;

    /// <summary>
    /// 视频目标物
    /// </summary>
    public GameObject videoTarget;

    /// <summary>
    /// 高度修复数
    /// </summary>
    public float offset;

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
    /// 视频旋转组件
    /// </summary>
    public VideoRotate rotateButton;

    /// <summary>
    /// 控制器是否展示
    /// </summary>
    private bool controllerVisible = false;

    /// <summary>
    /// 视频初始化监听
    /// </summary>
    private IDisposable mediapDisposable;

    /// <summary>
    /// 视频初始化完成
    /// </summary>
    private bool videoInit = false;

    /// <summary>
    /// 音量进度条是否可见
    /// </summary>
    private bool volumeVisible;

    /// <summary>
    /// 亮度进度条是否可见
    /// </summary>
    private bool lightVisible;

    /// <summary>
    /// 控制器是否进入可见
    /// </summary>
    private bool enterVisible;

    /// <summary>
    /// 释放所有资源
    /// </summary>
    public void Escape()
    {
        AllDisposable();
        // Set directly rather than through SetControllerVisible, so the child controls' Active
        // state is left as it is.
        controllerVisible = false;
    }

    /// <summary>
    /// 鼠标进入，进行判断
    /// </summary>
    public void EnterVisible()
    {
        // Before metadata arrives the controller has not been placed and has no duration, so
        // pointer enter and exit are ignored.
        if (!videoInit)
        {
            return;
        }
        enterVisible = true;
        // Cancels any pending hide, so re-entering within 1.5 seconds keeps the controls up.
        StopInvisible();
        SetControllerVisible(true);
    }

    /// <summary>
    /// 退出控制器
    /// </summary>
    public void ExitVisible()
    {
        if (!videoInit)
        {
            return;
        }
        enterVisible = false;
        // An open light or volume panel keeps the controls visible; hiding after it closes is
        // handled by LightEnalbed or VolumeEnalbed.
        if (!lightVisible && !volumeVisible)
        {
            StartInvisible();
        }
    }

    private void Start()
    {
        SetControllerVisible(false);
        //当视频加载完成，需要设置视频控制器
        mediapDisposable = VideoUtils.Instance.mediaPlayEvent.Subscribe(__ =>
        {
            //加载完成
            if (__ == MediaPlayerEvent.EventType.MetaDataReady || !videoInit && VideoUtils.Instance.mediaPlayer.Control.HasMetaData())
            {
                //设置位置
                SetControllerPlace();
                //设置时间
                time.SetAllTime(VideoUtils.Instance.FormatDurationTime());
                // The condition also accepts any event while videoInit is false if the player
                // already has metadata, which covers metadata that arrived before this
                // subscription; && binds tighter than ||.
                videoInit = true;
            }
        });
        playPuaseButton.SetDefaultState(true);
        playPuaseButton.onFirePlay += PlayOnClick;
        playPuaseButton.onFirePause += PauseOnClick;


        //光亮
        lightButton.lightValue = PlayerManager.Instance.connectManager.LoadLight();
        // Light is read from the connect manager twice, once as the stored value and once for the
        // control's display.
        lightButton.SetControllerValue(PlayerManager.Instance.connectManager.LoadLight());
        lightButton.onFireEnabled += LightEnalbed;
        lightButton.onFireProgress += LightProgress;
        //音量
        volumeButton.volumeValue = PlayerManager.Instance.connectManager.LoadVolume();
        volumeButton.onFireEnabled += VolumeEnalbed;
        volumeButton.onFireProgress += VolumeProgress;
        //时间
        time.seek += SeekVideo;
        //旋转
        rotateButton.onFire += RotateOnFire;
    }

    private void Update()
    {
        // Time text and progress are refreshed only while the controls are shown, so hidden
        // controls catch up on the first frame they reappear.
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
        lightVisible = enabled;
        // Opening the light panel cancels the hide timer. Closing it hides the controls at once
        // only if the pointer has already left; otherwise they stay until ExitVisible.
        if (enabled)
        {
            StopInvisible();
        }
        else if (!enterVisible)
        {
            SetControllerVisible(false);
        }
    }

    private void LightProgress(float progress)
    {
        PlayerManager.Instance.connectManager.SetLightAction(progress);
    }

    private void VolumeEnalbed(bool enabled)
    {
        // Same rule as LightEnalbed, applied to the volume panel.
        volumeVisible = enabled;
        if (enabled)
        {
            StopInvisible();
        }
        else if (!enterVisible)
        {
            SetControllerVisible(false);
        }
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
        // Runs from both Escape and OnDestroy; removing a delegate that is no longer attached
        // leaves an event unchanged, so the repeated removals have no effect.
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
        rotateButton.onFire -= RotateOnFire;
    }

    private void SetControllerVisible(bool visible)
    {
        // Skips repeat calls, so the five controls are switched only on a real change.
        if (controllerVisible == visible)
        {
            return;
        }
        controllerVisible = visible;
        playPuaseButton.Active(visible);
        lightButton.Active(visible);
        volumeButton.Active(visible);
        time.Active(visible);
        rotateButton.Active(visible);
    }

    private void OnDestroy()
    {
        AllDisposable();
    }

    private void StartInvisible()
    {
        // Cancelling first restarts the timer, so each exit gives a full 1.5 seconds.
        StopInvisible();
        // Invoked by name; the string must match the method SetControllerInvisible.
        Invoke("SetControllerInvisible", 1.5f);
    }

    private void StopInvisible()
    {
        CancelInvoke("SetControllerInvisible");
    }

    private void SetControllerInvisible()
    {
        SetControllerVisible(false);
    }

    private void SetControllerPlace()
    {
        // Gets corner points from Helper.GetCorners at the player-to-target distance and takes
        // half the distance between corners 0 and 2. The controller is set that far below the
        // target's y, plus offset, keeping x and z. Example: target y 2, half distance 1.5, offset
        // 0.2 gives y 0.7.
        float distance = Vector3.Distance(videoTarget.transform.position,PlayerManager.Instance.Position());
        //得到相机落点视锥体宽度
        Vector3[] corners = Helper.GetCorners(distance);
        //视锥的上边和下边中点距离
        float halfDis = Vector3.Distance(corners[0], corners[2]) / 2;
        //设置controller高度
        controller.transform.position = new Vector3(controller.transform.position.x, videoTarget.transform.position.y - halfDis + offset, controller.transform.position.z);
    }
}
