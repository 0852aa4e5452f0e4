/*
 * Single-screen controller that aims by touch. GetRay casts from Camera.main through the first
 * touch point, and Init and Deinit each show or hide the container once, guarded by cameraInit.
 */
using UniRx;
using UnityEngine;
using HRKit.Player.Internal;

/// <summary> 单屏播放器控制器 </summary>
public class SinglePlayerController : PlayerController
{
    #region - 系统函数 -

    public override Ray GetRay ()
    {
        ray = new Ray ();
    
        // When there is no touch, the default Ray is returned, with a zero origin and a zero
        // direction.
        if (Input.touchCount > 0)
        {
            ray = Camera.main.ScreenPointToRay (Input.touches[0].position);
            Debug.DrawRay (ray.origin, ray.direction * 1000f, Color.blue);
        }
        return ray;
    }

    public override void Init ()
    {
        if (cameraInit)
        {
            return;
        }
        cameraInit = true;
        SetActive (true);
    }

    public override void Deinit ()
    {
        if (!cameraInit)
        {
            return;
        }
        cameraInit = false;
        SetActive (false);
    }

    public override void Calibration ()
    {
        cameraContainer.localEulerAngles = Helper.ResetVector3Y (cameraContainer.localEulerAngles, 0);
    }

    #endregion

    #region - 私有函数 -

    protected override void Awake ()
    {
        // Starts in Ray mode, and nothing in this class changes it.
        actualControllerType = new ReactiveProperty<PlayerControllerType> (PlayerControllerType.Ray);
        base.Awake ();
    }
    #endregion
}
