/*
 * Scene manager for ordinary video in either a large-screen or single-screen mode, chosen by the
 * inherited isSingle flag. In single mode it drops calibration from the 2D settings buttons and
 * allows recentering. In large-screen mode it locks rotation and calibrates whenever rotation
 * becomes locked. Escape releases whichever video controller matches the mode, then the rotation
 * subscription.
 */
using UniRx;
using UnityEngine;

/// <summary>
/// 普通VR视频场景
/// </summary>
public class VRNormalVideoSceneManager : VRVideoSceneManager
{
    private static VRNormalVideoSceneManager instance = null;
    public static VRNormalVideoSceneManager Instance
    {
        get
        {
            // There is no scene search here, so this is null until Awake runs.
            return instance;
        }
    }

    /// <summary>
    /// 大屏普通视频控制器
    /// </summary>
    public VideoNormalController videoController;
    /// <summary>
    /// 小屏普通视频控制器
    /// </summary>
    public VideoNormalControllerSingle videoControllerSingle;

    private System.IDisposable rotateDisposable;

    /// <summary>
    /// 是否可以回中
    /// </summary>
    /// <returns></returns>
    public override bool RotateEnable()
    {
        //普通版
        return !isSingle;
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Escape()
    {
        base.Escape();
        if (!isSingle)
        {
            videoController.Escape();
        }
        else
        {
            videoControllerSingle.Escape();
        }
        rotateDisposable.Dispose();
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        if (isSingle && settingButtons2D.Contains(FunctionButton2DType.CALIBRATION))
        {
            settingButtons2D.Remove(FunctionButton2DType.CALIBRATION);
        }
    }

    protected override void Start()
    {
        base.Start();
        //锁定与解锁回中按键
        rotateDisposable = useableRotate.Subscribe(__ =>
        {
            if (!__)
            {
                PlayerManager.Instance.Calibration();
            }
        });
        //普通模式下锁定回中
        if (!isSingle)
        {
            useableRotate.Value = false;
        }
    }

    protected override bool ARUseable()
    {
        return true;
    }
}
