/*
 * Light control for the 360 player. A rotate-button click of type LIGHT from the settings manager
 * toggles it, and hovering over the ring sets lightValue from the pointer hit. Leaving the
 * settings list closes it after one second unless the pointer re-enters first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 圆盘版亮度
/// </summary>
public class Video360Light : VideoLight
{
    /// <summary>
    /// 完整圆
    /// </summary>
    public Progressbar3D progressbar;


    /// <summary>
    /// 进入设置列表
    /// </summary>
    public void EnterSet()
    {
        // Cancels the delayed close started by ExitSet; the string must match the method name
        // LightFalse.
        CancelInvoke("LightFalse");
    }

    /// <summary>
    /// 退出设置列表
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

    protected override void Start()
    {
        base.Start();
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick += LightOnClick;
    }

    private void LightOnClick(FunctionButtonType type)
    {
        if (type != FunctionButtonType.LIGHT)
        {
            return;
        }
        // A click also cancels any pending close, so the toggle is not overridden a moment later.
        CancelInvoke("LightFalse");
        SetLightEnabled(!lightEnalbed);
    }

    protected override void SetLightValue(float value)
    {
        progressbar.value.Value = value;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        CancelInvoke("LightFalse");
        PlayerManager.Instance.settingManager.settingRotateButtonOnClick -= LightOnClick;
    }

    private void LightFalse()
    {
        SetLightEnabled(false);
    }
}
