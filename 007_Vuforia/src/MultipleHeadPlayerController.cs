/*
 * Runs the head-mounted stereo view. Init and Deinit show or hide the shared container, and the
 * cameraInit flag makes each one act only once. Before showing the view, Init spaces the two eye
 * cameras by the viewer's lens distance. GetRay casts from PlayerManager's position along its
 * facing direction. Start keeps actualControllerType in step with whether the peripheral pad is
 * usable.
 */
using HRKit.Player.Internal;
using UniRx;
using UnityEngine;

/// <summary> 基座模式 </summary>
public class MultipleHeadPlayerController : PlayerController
{
    #region - 成员变量 -

    /// <summary> 是否初始化参数 </summary>
    private bool initParameter = false;

    #endregion

    #region - 系统函数 -

    private System.IDisposable padInteractableDisposable;

    public override Ray GetRay ()
    {
        // Spot and NoInteractable build the same gaze ray. For any other type, the ray from the
        // previous call is returned unchanged.
        switch (actualControllerType.Value)
        {
            case PlayerControllerType.Spot:

                ray = new Ray (PlayerManager.Instance.Position (),
                    PlayerManager.Instance.FacingDirection ());

                break;
            case PlayerControllerType.NoInteractable:

                ray = new Ray (PlayerManager.Instance.Position (),
                    PlayerManager.Instance.FacingDirection ());
                
                break;
        }
        Debug.DrawRay (ray.origin, ray.direction * 1000f, Color.blue);
        return ray;
    }

    public override void Init ()
    {
        if (cameraInit)
        {
            return;
        }
        cameraInit = true;
        // Each camera is placed at half the lens distance, so a distance of 0.06 puts them at
        // -0.03 and 0.03, which is 0.06 apart.
        SetInterLensDistance (ViewerParameters.GetParameters ().InterLensDistance / 2f);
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

    public void SetInterLensDistance (float distance)
    {
        mainCamera[0].transform.localPosition = new Vector3 (-distance, 0, 0);
        mainCamera[1].transform.localPosition = new Vector3 (distance, 0, 0);
    }

    #endregion

    #region - 私有函数 -

    protected override void Awake ()
    {
        // The property is created before base.Awake registers this controller with PlayerManager,
        // so it already exists when the controller is reached through controllerList.
        actualControllerType = new ReactiveProperty<PlayerControllerType> (PlayerControllerType.Spot);
        base.Awake ();
    }

    protected override void Start ()
    {
        base.Start ();
        // A usable pad selects NoInteractable, otherwise Spot is used. Each value is also
        // published under the HR_Controller_Type key.
        padInteractableDisposable = PlayerManager.Instance.peripheralManager.padInteractable.Subscribe (
            (interactable) =>
            {
                actualControllerType.Value = interactable ? PlayerControllerType.NoInteractable : PlayerControllerType.Spot;
                    PlayerInvoke.Invoke ("HR_Controller_Type", actualControllerType.Value);
            });
    }
    #endregion
}
