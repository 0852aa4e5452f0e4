/*
 * Volume control for the 360 player. A rotate-button click of type VOLUME from the settings
 * manager toggles it, and hovering over the ring sets volumeValue from the pointer hit. Leaving
 * the settings list closes it after one second unless the pointer re-enters first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 圆盘播放器音量控制球
/// </summary>
public class Video360Volume : VideoVolume
{
    /// <summary>
    /// 一个完整的圆进度条
    /// </summary>
    public Progressbar3D progressbar;

    /// <summary>
    /// 进入设置列表
    /// </summary>
    public void EnterSet()
    {
        // Cancels the delayed close started by ExitSet; the string must match the method name
        // VolumeFalse.
        CancelInvoke("VolumeFalse");
    }

    /// <summary>
    /// 退出设置列表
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

    protected override void Start()
    {
        base.Start();
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick += VolumeOnClick;
    }

    private void VolumeOnClick(FunctionButtonType type)
    {
        if (type != FunctionButtonType.VOLUME)
        {
            return;
        }
        // A click also cancels any pending close, so the toggle is not overridden a moment later.
        CancelInvoke("VolumeFalse");
        SetVolumeEnabled(!volumeEnalbed);
    }

    protected override void SetVolumeValue(float value)
    {
        progressbar.value.Value = value;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CancelInvoke("VolumeFalse");
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick -= VolumeOnClick;
    }

    private void VolumeFalse()
    {
        SetVolumeEnabled(false);
    }
}
