/*
 * Base class for the player controllers. A subclass creates actualControllerType in its own Awake
 * and then calls this Awake, which registers the controller in PlayerManager.controllerList. This
 * Start hooks Calibration to PlayerManager.calibration. Subclasses decide how GetRay aims and when
 * Init and Deinit show the shared container.
 */
using System.Collections.Generic;
using HRKit.Player.Internal;
using UniRx;
using UnityEngine;

/// <summary> 玩家控制器 </summary>
public abstract class PlayerController : MonoBehaviour
{
    #region - 成员变量 -

    /// <summary> 当前是控制体模式 </summary>
    public ReactiveProperty<PlayerControllerType> actualControllerType;

    /// <summary> 控制体模式 </summary>
    /// <value> The type of the controller. </value>
    public PlayerControllerType controllerType = PlayerControllerType.Spot;

    /// <summary> 整体容器 </summary>
    public GameObject container;

    /// <summary> 相机容器 </summary>
    public Transform cameraContainer;

    /// <summary> mainCamera摄像机 </summary>
    public List<Camera> mainCamera;

    /// <summary> UICamera摄像机 </summary>
    public List<Camera> uiCamera;

    /// <summary> 射线 </summary>
    protected Ray ray;

    /// <summary> 是否启用 </summary>
    /// <value> <c>true</c> if is active; otherwise, <c>false</c>. </value>
    public bool isActive { get { return m_isActive; } }

    /// <summary>
    /// Backing field for isActive, serialized so it appears in the inspector. SetActive is the only
    /// method here that writes it.
    /// </summary>
    [SerializeField]
    protected bool m_isActive = false;

    /// <summary> 摄像头是否初始化 。 </summary>
    [SerializeField]
    protected bool cameraInit;

    #endregion

    #region - 系统函数 -

    /// <summary> 采集射线 </summary>
    /// <returns>射线</returns>
    public abstract Ray GetRay ();

    /// <summary> 初始化 </summary>
    public abstract void Init ();

    /// <summary> 销毁 </summary>
    public abstract void Deinit ();

    /// <summary> 校准 </summary>
    public abstract void Calibration ();

    /// <summary> 设置启用 </summary>
    /// <param name="active">是否启用 </param>
    public virtual void SetActive (bool active)
    {
        // The container and the flag change together, so isActive reports what SetActive last set.
        container.SetActive (active);
        m_isActive = active;
    }

    #endregion

    #region - 私有函数 -

    protected virtual void Awake ()
    {
        PlayerManager.Instance.controllerList.Add (this);
    }
    
    protected virtual void Start () 
    {
        PlayerManager.Instance.calibration += Calibration;
    }

    #endregion
}
