/*
 * Loads a scene by way of the calibration scene, and calibrates the view when a scene is first
 * entered. CheckCalibration ignores calls while a load is in progress. In BeginLoad's callback it
 * shows the loading UI and starts loading the target scene. 300 ms later it enters that scene and
 * accepts the next request. Until hasCalibration is set, entering a scene also starts a coroutine
 * that runs PlayerManager.Calibration on three frames.
 */
using System;
using UniRx;
using UnityEngine;

/// <summary> 校准场景管理器 </summary>
public class CalibrationSceneManager : MonoBehaviour
{
    #region - 成员变量 -

    /// <summary> 是否校准过 </summary>
    public static bool hasCalibration { get; private set; }

    /// <summary> 定时销毁器 </summary>
    private IDisposable timerDisposable;

    /// <summary> 面朝稳定时间 </summary>
    private const float FACING_STABLE_TIME = 1f;

    /// <summary> 面朝稳定角度 </summary>
    private const float FACING_STABLE_ANGLE = 5f;

    /// <summary> 允许加载 </summary>
    private bool isLoadingScene;

    /// <summary> 面朝响应器 </summary>
    private IDisposable facingDisposable;
    #endregion

    #region - 系统函数 -

    /// <summary> 检查校准 </summary>
    /// <param name="sceneName">场景名字.</param>
    /// <param name="complete">场景加载完成回调.</param>
    /// <param name="entrance">场景加载进入回调.</param>
    public void CheckCalibration (string sceneName, Action complete = null, Action entrance = null)
    {
        if (isLoadingScene)
        {
            return;
        }
        isLoadingScene = true;
        PlayerManager.Instance.switchSceneManager.BeginLoad ("Calibration Scene", () =>
         {
             PlayerManager.Instance.loadingUIManager.Loading (true);
             if (!hasCalibration)
             {
                 // The action is appended before LoadScene receives entrance, so it runs together
                 // with any action the caller passed; if entrance was null, it becomes the only
                 // action. hasCalibration is checked again when the action runs.
                 entrance += () =>
                 {
                     if (!hasCalibration)
                     {
                         facingDisposable = Observable.FromMicroCoroutine (IFacingDirection).Subscribe ();
                     }
                 };
             }

             timerDisposable = Observable.Timer (System.TimeSpan.FromMilliseconds (300f)).Subscribe (__ =>
             {
                 PlayerManager.Instance.switchSceneManager.Entrance (sceneName);
                 timerDisposable.Dispose ();
                 // isLoadingScene is cleared only here, so new requests are ignored until this
                 // timer fires.
                 isLoadingScene = false;
             });

             PlayerManager.Instance.LoadScene (sceneName, complete, entrance, false);
         }, null, true);
    }
    #endregion

    #region - 私有函数 -

    private void Awake ()
    {
        // The flag is static, so each new manager resets the process-wide state to not calibrated.
        hasCalibration = false;
    }

    /// <summary> 连续数帧执行校准 </summary>
    private System.Collections.IEnumerator IFacingDirection ()
    {
        // Calibrates on three consecutive frames (index 3, 2, 1), then marks calibration as done.
        float index = 3f;
        while (index > 0f)
        {
            PlayerManager.Instance.Calibration ();
            index -= 1;
            yield return null;
        }

        hasCalibration = true;
    }
    #endregion
}
