/*
 * Light control for the large-screen overlay. ToggleEnabled opens or closes the light panel, and
 * Enter and Exit switch the highlight. Hover and click both set lightValue from where the pointer
 * hits the progress bar. Leaving the settings area closes the panel one second later unless
 * EnterSet or a toggle cancels it first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VideoNormalLight : VideoLight
{
    /// <summary>
    /// 高亮控制器
    /// </summary>
    public HighlightUI highlight;

    /// <summary>
    /// 进度条
    /// </summary>
    public Progressbar3D progressbar;

    public void ToggleEnabled()
    {
        // Cancels a pending close, so a toggle right after ExitSet is not undone a second later.
        CancelInvoke("LightFalse");
        SetLightEnabled(!lightEnalbed);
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
        CancelInvoke("LightFalse");
    }

    /// <summary>
    /// 退出设置
    /// </summary>
    public void ExitSet()
    {
        Invoke("LightFalse", 1);
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void OnHover(PointerEventData eventData)
    {
        lightValue = progressbar.CalculateProgress(eventData.pointerCurrentRaycast.worldPosition);
    }

    public void OnClick(PointerEventData eventData)
    {
        lightValue = progressbar.CalculateProgress(eventData.pointerCurrentRaycast.worldPosition);
    }

    protected override void SetLightValue(float value)
    {
        progressbar.value.Value = value;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CancelInvoke("LightFalse");
    }

    private void LightFalse()
    {
        SetLightEnabled(false);
    }
}
