/*
 * Light control for the single-screen overlay. Toggling has no delayed close, each controller
 * value is mirrored onto a UI scrollbar, and the light value drives the progress bar through
 * SetProgress.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoNormalLightSingle : VideoLight
{
    /// <summary>
    /// 进度条
    /// </summary>
    public Progressbar3D progressbar;

    /// <summary>
    /// 滚动条
    /// </summary>
    public Scrollbar scrollbar;

    public void ToggleEnabled()
    {
        SetLightEnabled(!lightEnalbed);
    }

    public override void SetControllerValue(float value)
    {
        base.SetControllerValue(value);
        scrollbar.value = value;
    }

    protected override void SetLightValue(float value)
    {
        progressbar.SetProgress(value);
    }
}
