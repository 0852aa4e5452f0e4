/*
 * Volume control for the large-screen overlay. ToggleEnabled opens or closes the volume panel, and
 * Enter and Exit switch the highlight. Hover and click both set volumeValue from where the pointer
 * hits the progress bar. Leaving the settings area closes the panel one second later unless
 * EnterSet or a toggle cancels it first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 进度条音量控制器
/// </summary>
public class VideoNormalVolume : VideoVolume
{
    /// <summary>
    /// 高亮控制器
    /// </summary>
    public HighlightUI highlight;

    /// <summary>
    /// 普通播放器需要用到的进度条控制
    /// </summary>
    public Progressbar3D progressbar;

    public void ToggleEnabled()
    {
        // Cancels a pending close, so a toggle right after ExitSet is not undone a second later.
        CancelInvoke("VolumeFalse");
        SetVolumeEnabled(!volumeEnalbed);
    }

    public void Enter()
    {
        highlight.HighlightEnabled(true);
    }

    public void Exit()
    {
        highlight.HighlightEnabled(false);
    }

    /// <summary>
    /// 进入设置
    /// </summary>
    public void EnterSet()
    {
        CancelInvoke("VolumeFalse");
    }

    /// <summary>
    /// 退出设置
    /// </summary>
    public void ExitSet()
    {
        Invoke("VolumeFalse", 1);
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void OnHover(PointerEventData eventData)
    {
        volumeValue = progressbar.CalculateProgress(eventData.pointerCurrentRaycast.worldPosition);
    }
    public void OnClick(PointerEventData eventData)
    {
        volumeValue = progressbar.CalculateProgress(eventData.pointerCurrentRaycast.worldPosition);
    }

    protected override void SetVolumeValue(float value)
    {
        progressbar.value.Value = value;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CancelInvoke("VolumeFalse");
    }

    private void VolumeFalse()
    {
        SetVolumeEnabled(false);
    }
}
