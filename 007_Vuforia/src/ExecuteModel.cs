/*
 * Defines touch-screen interaction modes for a target transform: rotate, select, translate and
 * zoom. Abstract bases fix the contract: an enabled flag, a target, ExecuteProcess to read the
 * current touches, Init/Deinit and an interrupt event. The Handle classes implement that contract
 * from Unity touch input. ExecuteTarget sets the target and raises the flag. Rotate and zoom lower
 * it after a window of TOUCH_STATABLE_TIME seconds with no touches, or on interrupt or a
 * controller switch. Init must come before Deinit, since Deinit disposes subscriptions that Init
 * creates.
 */
using HRKit.Player.Internal;
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// 执行模式：旋转
/// </summary>
public abstract class ExecuteModelRotateBase : IExecuteModelRotate
{
    public abstract BoolReactiveProperty rotateEnabled
    {
        get;
    }

    public abstract Transform executeTarget
    {
        get;
    }
    public abstract void ExecuteTarget(Transform target);
    public abstract void ExecuteProcess();

    public event Action excuteInteruptEvent;
    /// <summary>
    /// Raises excuteInteruptEvent for listeners; the Handle subclasses then also clear their
    /// enabled flag.
    /// </summary>
    public virtual void ExecuteInterupt()
    {
        if (excuteInteruptEvent != null)
        {
            excuteInteruptEvent();
        }
    }

    public virtual void Init()
    {

    }

    public virtual void Deinit()
    {

    }
}

/// <summary>
/// 执行模式：点击
/// </summary>
public abstract class ExecuteModelSelectBase : IExecuteModelSelect
{
    public ReactiveProperty<GameObject> selectTarget
    {
        get;
        protected set;
    }
    private IDisposable switchControllerTypeDisposable;
    public ExecuteModelSelectBase()
    {
        // Starts as null; subscribers are told only when a different value is assigned.
        selectTarget = new ReactiveProperty<GameObject>();
    }
    public abstract void ExecuteProcess();

    public virtual void Init()
    {
    }

    public virtual void Deinit()
    {
    }
}

/// <summary>
/// 执行模式：平移
/// </summary>
public abstract class ExecuteModelTranslateBase : IExecuteModelTranslate
{
    public abstract Transform executeTarget
    {
        get;
    }
    public abstract BoolReactiveProperty translateEnabled
    {
        get;
    }

    public abstract void ExecuteTarget(Transform target);
    public abstract void ExecuteProcess();

    public event Action excuteInteruptEvent;
    public virtual void ExecuteInterupt()
    {
        if (excuteInteruptEvent != null)
        {
            excuteInteruptEvent();
        }
    }

    public virtual void Init()
    {
    }

    public virtual void Deinit()
    {
    }
}

/// <summary>
/// 执行模式：缩放
/// </summary>
public abstract class ExecuteModelZoomBase : IExecuteModelZoom
{
    public abstract Transform executeTarget
    {
        get;
    }
    public abstract BoolReactiveProperty zoomEnabled
    {
        get;
    }
    public abstract FloatReactiveProperty zoomPercent { get; }

    public abstract void ExecuteProcess();
    public abstract void ExecuteTarget(Transform target);

    public event Action excuteInteruptEvent;
    public virtual void ExecuteInterupt()
    {
        if (excuteInteruptEvent != null)
        {
            excuteInteruptEvent();
        }
    }

    public virtual void Init()
    {

    }

    public virtual void Deinit()
    {

    }
}

/// <summary>
/// 执行模式：通用目标物（触摸屏）
/// </summary>
public class HandleExecuteModelRotate : ExecuteModelRotateBase
{
    private BoolReactiveProperty m_rotateEnabled;
    private Transform m_executeTarget;

    private Touch tempTouch1;
    private Touch tempTouch2;
    private const float TOUCH_ROTATE_SENSITIVITY = 0.43f;
    /// <summary>
    /// Null means no previous two-finger angle, so the first moved frame after a touch begins only
    /// records a baseline.
    /// </summary>
    private float? touchRotateLastAngle;

    private Vector2 vectorUp = Vector2.up;
    private Vector3 vectorDown = Vector3.down;
    private Vector3 vectorRight = Vector3.right;

    /// <summary>
    /// Running total of touches counted by ExecuteProcess. It changes only while fingers are down,
    /// which MonitorInput uses to detect idleness.
    /// </summary>
    private IntReactiveProperty inputNum = new IntReactiveProperty(0);

    private IDisposable inputDisposable;
    private IDisposable rotateEnabledDisposable;
    private IDisposable isTrackDisposable;
    private IDisposable switchControllerTypeDisposable;

    public HandleExecuteModelRotate()
    {
        m_rotateEnabled = new BoolReactiveProperty(false);
    }

    public override Transform executeTarget
    {
        get { return m_executeTarget; }
    }
    public override BoolReactiveProperty rotateEnabled
    {
        get { return m_rotateEnabled; }
    }

    /// <summary>
    /// The monitor is set up before the flag goes true. Once a whole buffer window passes with no
    /// touch, the callback clears rotateEnabled. The Init subscriber then disposes the monitor and
    /// resets inputNum.
    /// </summary>
    public override void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;
        //停止旋转之后自动移除交互
        MonitorInput(() =>
        {
            m_rotateEnabled.Value = false;
        });
        m_rotateEnabled.Value = true;
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        m_rotateEnabled.Value = false;
    }

    public override void ExecuteProcess()
    {
        if (m_executeTarget == null)
        {
            return;
        }

        // Adding zero leaves the value unchanged, and a ReactiveProperty emits only on change, so
        // frames without touches push nothing into the buffer.
        inputNum.Value += Input.touchCount;

        if (Input.touchCount == 1)
        {
            tempTouch1 = Input.touches[0];
            if (tempTouch1.phase == TouchPhase.Moved)
            {
                // One-finger drag: horizontal motion turns about world down and vertical motion
                // about world right. A 10 pixel drag in x turns 4.3 degrees.
                m_executeTarget.Rotate(vectorDown, tempTouch1.deltaPosition.x * TOUCH_ROTATE_SENSITIVITY, Space.World);
                m_executeTarget.Rotate(vectorRight, tempTouch1.deltaPosition.y * TOUCH_ROTATE_SENSITIVITY, Space.World);
            }
        }
        else if (Input.touchCount == 2)
        {
            tempTouch1 = Input.touches[0];
            tempTouch2 = Input.touches[1];

            if (tempTouch1.phase == TouchPhase.Began || tempTouch2.phase == TouchPhase.Began)
            {
                touchRotateLastAngle = null;
            }
            else if (tempTouch1.phase == TouchPhase.Moved || tempTouch2.phase == TouchPhase.Moved)
            {
                // Vector2.Angle is unsigned (0 to 180), so the direction of the twist is taken
                // from the sign of x below.
                Vector2 normalizedTouches = (tempTouch1.position - tempTouch2.position).normalized;
                float rotateAngle = Vector2.Angle(normalizedTouches, vectorUp);
                if (touchRotateLastAngle != null && rotateAngle != touchRotateLastAngle)
                {
                    // The change in angle is scaled by twice the sensitivity, so a 5 degree change
                    // turns the target 4.3 degrees. The axis is FacingDirection(), flipped by the
                    // sign of the finger direction's x.
                    m_executeTarget.Rotate(-1 * Mathf.Sign(normalizedTouches.x) * PlayerManager.Instance.FacingDirection(), (rotateAngle - touchRotateLastAngle.Value) * TOUCH_ROTATE_SENSITIVITY * 2, Space.World);
                }
                touchRotateLastAngle = rotateAngle;
            }
        }
    }

    public override void Init()
    {
        base.Init();
        // When the flag goes false, input watching stops and the counter resets, so the next
        // ExecuteTarget starts from zero.
        rotateEnabledDisposable = m_rotateEnabled.Subscribe(enabled =>
        {
            if (!enabled)
            {
                if (inputDisposable != null)
                {
                    inputDisposable.Dispose();
                }
                inputNum.Value = 0;
            }
        });
        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe(SwitchControllerType);
    }

    public override void Deinit()
    {
        base.Deinit();
        // Setting false first lets the Init subscriber run its cleanup before that subscription is
        // disposed.
        m_rotateEnabled.Value = false;
        rotateEnabledDisposable.Dispose();
        if (isTrackDisposable != null)
        {
            isTrackDisposable.Dispose();
        }
        if (inputDisposable != null)
        {
            inputDisposable.Dispose();
        }
        switchControllerTypeDisposable.Dispose();
    }

    private void MonitorInput(Action isStableCallback)
    {
        if (inputDisposable != null)
        {
            inputDisposable.Dispose();
        }
        // Buffer groups emitted totals into windows of TOUCH_STATABLE_TIME seconds, and an empty
        // window means no touch was counted. Subscribing also delivers the current value, so the
        // first window is never empty and release comes no sooner than the second window.
        inputDisposable = inputNum.Buffer(TimeSpan.FromSeconds(VRImportModelSceneManager.TOUCH_STATABLE_TIME)).Subscribe(__ =>
        {
            if (__.Count <= 0)
            {
                isStableCallback();
            }
        });
    }

    private void SwitchControllerType(PlayerControllerType controllerType)
    {
        // Acts only when the current controller is All_In_One_Handheld; the new type then decides
        // the response.
        if (PlayerManager.Instance.GetCurrentController().controllerType != PlayerControllerType.All_In_One_Handheld)
        {
            //不是触控屏，忽略
            return;
        }
        switch (controllerType)
        {
            case PlayerControllerType.VR:
                break;
            case PlayerControllerType.Peripheral:
                m_rotateEnabled.Value = false;
                break;
            case PlayerControllerType.Cursor:
                // The tracking subscription is made once and kept until Deinit. From then on, any
                // start of cursor tracking switches rotation off, whatever type follows.
                if (isTrackDisposable == null)
                {
                    isTrackDisposable = PlayerManager.Instance.cursorManager.isTracking.Subscribe(tracking =>
                    {
                        if (tracking)
                        {
                            m_rotateEnabled.Value = false;
                        }
                    });
                }
                break;
        }
    }
}

/// <summary>
/// 执行模式：通用操作，用于选中效果/弹出信息框等（触摸屏）
/// </summary>
public class HandleExecuteModelSelect : ExecuteModelSelectBase
{
    private Touch tempTouch;
    private GameObject selectTempTarget;
    private Vector2 selectStartTouchPoint;
    private RaycastHit selectTargetRayInfo;
    private GameObject currentSelectTarget;
    private const float TOUCH_CLICK_RADIUS = 10;

    public HandleExecuteModelSelect()
    {

    }

    public override void ExecuteProcess()
    {
        // Only single touches count. The early returns leave the selection unchanged while the
        // finger is over UI or VRImportModelSceneManager reports rotate, translate or zoom.
        if (Input.touchCount == 1)
        {
            tempTouch = Input.touches[0];

            if (Helper.PointerOnUI(tempTouch.position))
            {
                return;
            }

            if (VRImportModelSceneManager.Instance.isRotate)
            {
                return;
            }
            if (VRImportModelSceneManager.Instance.isTranslate)
            {
                return;
            }
            if (VRImportModelSceneManager.Instance.isZoom)
            {
                return;
            }

            if (tempTouch.phase == TouchPhase.Began)
            {
                // The pressed object and start point are recorded only when the start raycast
                // hits.
                if (Helper.Raycast(Camera.main.ScreenPointToRay(tempTouch.position), out selectTargetRayInfo))
                {
                    selectTempTarget = selectTargetRayInfo.collider ? selectTargetRayInfo.collider.gameObject : null;
                    selectStartTouchPoint = tempTouch.position;
                }
            }
            else if (tempTouch.phase == TouchPhase.Canceled || tempTouch.phase == TouchPhase.Ended)
            {
                // A release counts as a click only within 10 pixels of the start point and when
                // the end raycast hits. A release on an object other than the pressed one changes
                // nothing.
                if (Vector2.Distance(tempTouch.position, selectStartTouchPoint) < TOUCH_CLICK_RADIUS && Helper.Raycast(Camera.main.ScreenPointToRay(tempTouch.position), out selectTargetRayInfo))
                {
                    GameObject hitObject = selectTargetRayInfo.collider ? selectTargetRayInfo.collider.gameObject : null;
                    // No collider at press and at release clears an existing selection; the same
                    // object at both selects it.
                    if (!hitObject && !selectTempTarget && currentSelectTarget)
                    {
                        currentSelectTarget = null;
                        selectTarget.Value = null;
                    }
                    else if (hitObject && selectTempTarget && hitObject == selectTempTarget)
                    {
                        currentSelectTarget = hitObject;
                        selectTarget.Value = hitObject;
                    }
                }
            }
        }
    }
}

/// <summary>
/// 执行模式：通用目标物（触摸屏）
/// </summary>
public class HandleExecuteModelTranslate : ExecuteModelTranslateBase
{
    private Transform m_executeTarget;
    private BoolReactiveProperty m_translateEnabled;

    public HandleExecuteModelTranslate()
    {
        m_translateEnabled = new BoolReactiveProperty(false);
    }

    public override Transform executeTarget
    {
        get { return m_executeTarget; }
    }
    public override BoolReactiveProperty translateEnabled
    {
        get { return m_translateEnabled; }
    }

    /// <summary>
    /// No per-frame work; ExecuteTarget hands the movement to the scene manager.
    /// </summary>
    public override void ExecuteProcess()
    {
    }

    public override void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;
        m_translateEnabled.Value = true;
        // The flag stays true until ModelToCenter calls back and then the facing monitor calls
        // back.
        VRImportModelSceneManager.Instance.ModelToCenter(() =>
        {
            VRImportModelSceneManager.Instance.MonitorFacingStatble(() =>
            {
                m_translateEnabled.Value = false;
            });
        });
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        m_translateEnabled.Value = false;
    }

    public override void Deinit()
    {
        base.Deinit();
        m_translateEnabled.Value = false;
    }
}

/// <summary>
/// 执行模式：通用目标物（触摸屏）
/// </summary>
public class HandleExecuteModelZoom : ExecuteModelZoomBase
{
    private BoolReactiveProperty m_zoomEnabled;
    private FloatReactiveProperty m_zoomPercent;
    private Transform m_executeTarget;

    private IDisposable inputDisposable;
    private IDisposable zoomEnabledDisposable;
    private IDisposable switchControllerTypeDisposable;
    private IDisposable isTrackDisposable;

    private IntReactiveProperty inputNum = new IntReactiveProperty(0);

    private const float TOUCH_SCALE_SENSITIVITY = 0.003f;
    /// <summary>
    /// Static, so every instance shares it. It resets to null whenever the touch count is not two,
    /// so each pinch starts from a fresh baseline.
    /// </summary>
    private static float? lastFingersDistance;

    public HandleExecuteModelZoom()
    {
        m_zoomEnabled = new BoolReactiveProperty(false);
        m_zoomPercent = new FloatReactiveProperty();
    }

    public override FloatReactiveProperty zoomPercent
    {
        get
        {
            return m_zoomPercent;
        }
    }

    public override Transform executeTarget
    {
        get { return m_executeTarget; }
    }
    public override BoolReactiveProperty zoomEnabled
    {
        get { return m_zoomEnabled; }
    }

    public override void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;
        //停止缩放之后自动移除交互
        MonitorInput(() =>
        {
            m_zoomEnabled.Value = false;
        });
        m_zoomEnabled.Value = true;
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        m_zoomEnabled.Value = false;
    }

    public override void ExecuteProcess()
    {
        if (m_executeTarget == null)
        {
            return;
        }

        // The x scale is read as the uniform scale. The percent maps it linearly, so scale 1 gives
        // 0 and scale 3 gives 1.
        float tmpScale = m_executeTarget.localScale.x;
        // Published unclamped on every call before any pinch: scale 2 gives 0.5 and scale 4 gives
        // 1.5.
        m_zoomPercent.Value = (tmpScale - 1) / 2f;

        inputNum.Value += Input.touchCount;

        if (Input.touchCount == 2)
        {
            float fingersDistance = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
            if (lastFingersDistance != null)
            {
                // The change in pixel distance times 0.003 is added to a local copy of the scale.
                // Spreading 100 pixels from scale 2 gives 2.3, a percent of 0.65. The result
                // leaves this method only through zoomPercent, clamped to 0..1.
                tmpScale += (fingersDistance - lastFingersDistance.Value) * TOUCH_SCALE_SENSITIVITY;
                m_zoomPercent.Value = Clamp01((tmpScale - 1) / 2f);
            }
            lastFingersDistance = fingersDistance;
        }
        else
        {
            lastFingersDistance = null;
        }
    }

    public override void Init()
    {
        base.Init();
        zoomEnabledDisposable = m_zoomEnabled.Subscribe(enabled =>
        {
            if (!enabled)
            {
                if (inputDisposable != null)
                {
                    inputDisposable.Dispose();
                }
                inputNum.Value = 0;
            }
        });
        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe(SwitchControllerType);
    }

    public override void Deinit()
    {
        base.Deinit();
        // When the flag was true, setting it false lets the Init subscriber dispose the input
        // monitor and reset inputNum before that subscription is dropped.
        m_zoomEnabled.Value = false;
        zoomEnabledDisposable.Dispose();
        if (isTrackDisposable != null)
        {
            isTrackDisposable.Dispose();
        }
        switchControllerTypeDisposable.Dispose();
    }

    private static float Clamp01(float value)
    {
        if (value > 1f)
            return 1f;

        if (value < 0f)
            return 0f;

        return value;
    }

    private void MonitorInput(Action isStableCallback)
    {
        if (inputDisposable != null)
        {
            inputDisposable.Dispose();
        }
        inputDisposable = inputNum.Buffer(TimeSpan.FromSeconds(VRImportModelSceneManager.TOUCH_STATABLE_TIME)).Subscribe(__ =>
        {
            if (__.Count <= 0)
            {
                isStableCallback();
            }
        });
    }

    private void SwitchControllerType(PlayerControllerType controllerType)
    {
        if (PlayerManager.Instance.GetCurrentController().controllerType != PlayerControllerType.All_In_One_Handheld)
        {
            //不是触控屏，忽略
            return;
        }
        switch (controllerType)
        {
            case PlayerControllerType.VR:
                break;
            case PlayerControllerType.Peripheral:
                m_zoomEnabled.Value = false;
                break;
            case PlayerControllerType.Cursor:
                // Made once and kept until Deinit; any later start of cursor tracking switches
                // zoom off.
                if (isTrackDisposable == null)
                {
                    isTrackDisposable = PlayerManager.Instance.cursorManager.isTracking.Subscribe(tracking =>
                    {
                        if (tracking)
                        {
                            m_zoomEnabled.Value = false;
                        }
                    });
                }
                break;
        }
    }
}
