/*
 * Runs the Vuforia-backed stereo view, which aims with gaze or with an on-screen cursor. When
 * Vuforia is not yet initialized, Init first starts it with the saved viewer parameters, a
 * rotation-only handheld mode and no camera background. One second later it collects the cameras
 * under cameraContainer into mainCamera and uiCamera. If Vuforia is already running, Init only
 * turns off sleep mode and shows the view. Deinit hides the view again, and cameraInit keeps both
 * calls from repeating.
 */
using System.Collections.Generic;
using UnityEngine;
using HRKit.Player.Internal;
using UniRx;
using Vuforia;

public class MultipleVirtualPlayerController : PlayerController
{
    #region - 系统函数 -

    public override Ray GetRay ()
    {
        ray = new Ray ();
        ray.origin = PlayerManager.Instance.Position ();
        Vector3 direction = new Vector3 (), cursorDirection = new Vector3 ();
        // Cursor aims from the player position toward the cursor's raw world point; for example, a
        // player at (0,0,0) and a cursor at (0,0,10) give the direction (0,0,1). Any other type
        // leaves the direction at the zero vector.
        switch (actualControllerType.Value)
        {
            case PlayerControllerType.Spot:

                direction = PlayerManager.Instance.FacingDirection ();

                break;
            case PlayerControllerType.Cursor:
                
                cursorDirection = PlayerManager.Instance.cursorManager.rawWorldPosition - PlayerManager.Instance.Position ();

                // normalized returns the zero vector when the cursor sits exactly on the player
                // position.
                direction = cursorDirection.normalized;

                break;
        }
        ray.direction = direction;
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

        // Every Init starts in Spot mode, whatever type was active before.
        actualControllerType.Value = PlayerControllerType.Spot;
        if (!VuforiaRuntime.Instance.HasInitialized)
        {
            // The custom viewer must be set before InitPlatform and InitVuforia, so that the
            // runtime starts with these parameters.
            VuforiaAbstractConfiguration.Instance.DigitalEyewear.CustomViewer = ViewerParameters.GetParameters ();

            VuforiaRuntime.Instance.InitPlatform (CreateUnityPlayer ());
            VuforiaRuntime.Instance.InitVuforia ();

            SetActive (true);
            MixedRealityController.Instance.SetMode (MixedRealityController.Mode.ROTATIONAL_HANDHELD_AR);
            VideoBackgroundManager.Instance.SetVideoBackgroundEnabled (false);
            // Invoke calls AddRaycaster by name after one second. Only cameras that are under
            // cameraContainer by then get collected.
            Invoke ("AddRaycaster",1);
            PlayerManager.Instance.cursorManager.SetCursorEnabled (true);
        }
        else
        {
            VuforiaRuntimeUtilities.DisableSleepMode ();
            SetActive (true);
            PlayerManager.Instance.cursorManager.SetCursorEnabled (true);
        }
    }

    public override void Deinit ()
    {
        if (!cameraInit)
        {
            return;
        }
        // The flag is cleared before the Vuforia check. When the runtime is not initialized, the
        // container is left as it was, but the next Init runs in full.
        cameraInit = false;
        if (VuforiaRuntime.Instance.HasInitialized)
        {
            VuforiaRuntimeUtilities.ResetSleepMode ();
            
            SetActive (false);
            PlayerManager.Instance.cursorManager.SetCursorEnabled (false);
        }
        else
        {
            Debug.LogError ("Vuforia未初始化");
        }
    }

    public override void Calibration ()
    {
        cameraContainer.localEulerAngles = Helper.ResetVector3Y (cameraContainer.localEulerAngles, 0);
    }

    #endregion

    #region - 私有函数 -

    protected override void Awake ()
    {
        actualControllerType = new ReactiveProperty<PlayerControllerType> (PlayerControllerType.Spot);
        base.Awake ();
    }

    /// <summary>
    /// Picks the Vuforia player wrapper for the running platform. Android and iOS are checked
    /// before editor play mode and WSA, and the NullUnityPlayer default is returned when none of
    /// them match.
    /// </summary>
    private IUnityPlayer CreateUnityPlayer ()
    {
        IUnityPlayer unityPlayer = new NullUnityPlayer ();
        if (Application.platform == RuntimePlatform.Android)
        {
            unityPlayer = new AndroidUnityPlayer ();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            unityPlayer = new IOSUnityPlayer ();
        }
        else if (VuforiaRuntimeUtilities.IsPlayMode ())
        {
            unityPlayer = new PlayModeUnityPlayer ();
        }
        else if (VuforiaRuntimeUtilities.IsWSARuntime ())
        {
            unityPlayer = new WSAUnityPlayer ();
        }
        return unityPlayer;
    }

    private void AddRaycaster ()
    {
        List<Camera> cameras = Helper.GetAllChildComponent<Camera> (cameraContainer, false);
        cameras.ForEach ((__) =>
        {
            // The Contains checks stop repeated calls from adding the same camera twice. Cameras
            // with neither tag are ignored.
            if (__.gameObject.tag == "MainCamera" && !mainCamera.Contains (__))
            {
                mainCamera.Add (__);
            }
            else if (__.gameObject.tag == "UI Camera" && !uiCamera.Contains (__))
            {
                uiCamera.Add (__);
            }
        });
    }

    #endregion
}
