/*
 * Connects the settings manager's LIGHT and VOLUME buttons to the 360 player. Init, called from
 * the 360 scene's Awake, finds the buttons' light and volume components and seeds them with the
 * saved values. It also subscribes handlers that forward each progress change to the connect
 * manager. Escape removes those handlers, but only after Init has completed.
 */
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 转盘版控制器
/// </summary>
public class Video360Controller : MonoBehaviour
{
    /// <summary>
    /// 亮度按钮
    /// </summary>
    private VideoLight lightButton;

    /// <summary>
    /// 音量按钮
    /// </summary>
    private VideoVolume volumeButton;

    /// <summary>
    /// 是否初始化
    /// </summary>
    private bool init;

    /// <summary>
    /// 释放资源
    /// </summary>
    public void Escape()
    {
        AllDisposable();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //亮度
        FunctionButton light = PlayerManager.Instance.settingManager.GetButton("LIGHT");
        FunctionButton volume = PlayerManager.Instance.settingManager.GetButton("VOLUME");

        lightButton = light.gameObject.GetComponent<VideoLight>();
        volumeButton = volume.gameObject.GetComponent<VideoVolume>();
        //光亮
        float lightValue = PlayerManager.Instance.connectManager.LoadLight();
        // Light gets both the stored value and the controller display value; volume below sets
        // only volumeValue.
        lightButton.lightValue = lightValue;
        lightButton.SetControllerValue(lightValue);
        lightButton.onFireEnabled += LightEnalbed;
        lightButton.onFireProgress += LightProgress;
        //音量
        float volumeValue = PlayerManager.Instance.connectManager.LoadVolume();
        volumeButton.volumeValue = volumeValue;
        volumeButton.onFireEnabled += VolumeEnalbed;
        volumeButton.onFireProgress += VolumeProgress;
        // Set last, so if Init stops partway, Escape stays a no-op.
        init = true;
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

    private void AllDisposable()
    {
        // Without this guard, Escape before Init would dereference the unset button fields.
        if (!init)
        {
            return;
        }
        lightButton.onFireEnabled -= LightEnalbed;
        lightButton.onFireProgress -= LightProgress;
        volumeButton.onFireEnabled -= VolumeEnalbed;
        volumeButton.onFireProgress -= VolumeProgress;
    }
}
