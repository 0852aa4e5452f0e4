/*
 * Scene manager for 360 video: Awake registers this object as the singleton and initializes the
 * 360 controller, and Escape runs the base release chain before unhooking that controller.
 */
using UnityEngine;

/// <summary>
/// 360VR视频场景
/// </summary>
public class VR360VideoSceneManager : VRVideoSceneManager
{
    /// <summary>
    /// 360视频控制器
    /// </summary>
    public Video360Controller videoController;

    private static VR360VideoSceneManager instance = null;
    public static VR360VideoSceneManager Instance
    {
        get
        {
            // Searches the scene only when Awake has not yet set the field.
            if (instance == null)
            {
                instance = FindObjectOfType<VR360VideoSceneManager>();
            }
            return instance;
        }
    }

    public override bool RotateEnable()
    {
        return true;
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Escape()
    {
        base.Escape();
        videoController.Escape();
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        videoController.Init();
    }

    protected override bool ARUseable()
    {
        return false;
    }
}
