/*
 * Computes a zoom percentage from the target's scale plus cursor drags made while the cursor is
 * held down. ExecuteTarget stores the target, subscribes to cursor states and enables zoom. A
 * press records the start point and cancels the release timer. A release clears the start point
 * and starts a timer that disables zoom after VIRTUAL_STATABLE_TIME seconds. Disabling zoom ends
 * the cursor and timer subscriptions through the hook from Init, and a switch to handle input
 * while head or Virtual2D is current disables zoom at once.
 */
using UnityEngine;
using UniRx;
using HRKit.Player.Internal;
using System;

public class VirtualExecuteModelZoom : ExecuteModelZoomBase
{
    private const float VIRTUAL_SCALE_SENSITIVITY = 0.006f;
    /// <summary>
    /// The field is static, so every instance shares the drag start; null means no drag is in
    /// progress.
    /// </summary>
    private static Vector2? virtualStartPoint = null;

    private Transform m_executeTarget;
    private BoolReactiveProperty m_zoomEnabled;
    private FloatReactiveProperty m_zoomPercent;

    public VirtualExecuteModelZoom()
    {
        m_zoomEnabled = new BoolReactiveProperty(false);
        m_zoomPercent = new FloatReactiveProperty();
    }

    override public void ExecuteProcess()
    {
        // Reads the target, so ExecuteProcess must run only after ExecuteTarget.
        float scaleTarget = m_executeTarget.localScale.x;

        if(virtualStartPoint != null)
        {
            Vector2 currentScrennPos = PlayerManager.Instance.cursorManager.screenPosition;
            Vector2 startPoint = (Vector2)virtualStartPoint;

            // Example: scale 1.5 and a drag from x 100 to x 200 with no vertical move give 1.5 +
            // 100 × 0.006 = 2.1, for a percent of 0.55. The start point then moves to the current
            // position, so each frame adds only new movement.
            scaleTarget += Sign(currentScrennPos.x) * Vector2.Distance(currentScrennPos, startPoint) * VIRTUAL_SCALE_SENSITIVITY;
            m_zoomPercent.Value = Clamp01((scaleTarget - 1) / 2);
            virtualStartPoint = currentScrennPos;
        }else
        {
            // With no drag, the percent maps scale 1 to 0 and scale 3 to 1, and it is not clamped
            // here.
            m_zoomPercent.Value = (scaleTarget - 1) / 2;
        }
    }

    private IDisposable zoomDisposable;

    override public void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;

        zoomDisposable = PlayerManager.Instance.cursorManager.cursorState.Subscribe(CursorStateChange);

        m_zoomEnabled.Value = true;
    }

    private IDisposable timerDisposable;
    private IDisposable zoomEnabledDisposable;
    private IDisposable switchControllerTypeDisposable;

    override public void Init()
    {
        base.Init();

        // Only the false branch acts, ending the timer and cursor subscriptions.
        zoomEnabledDisposable = m_zoomEnabled.Subscribe(enabled => {
            if (enabled)
            {
            }
            else
            {
                if(timerDisposable != null)
                    timerDisposable.Dispose();
                if(zoomDisposable != null)
                    zoomDisposable.Dispose();
            }
        });

        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe(SwitchControllerType);
    }

    override public void Deinit()
    {
        base.Deinit();

        m_zoomEnabled.Value = false;

        zoomEnabledDisposable.Dispose();
        switchControllerTypeDisposable.Dispose();
    }

    override public void ExecuteInterupt()
    {
        base.ExecuteInterupt();

        m_zoomEnabled.Value = false;
    }

    override public Transform executeTarget
    {
        get
        {
            return m_executeTarget;
        }
    }

    override public BoolReactiveProperty zoomEnabled
    {
        get
        {
            return m_zoomEnabled;
        }
    }

    override public FloatReactiveProperty zoomPercent
    {
        get
        {
            return m_zoomPercent;
        }
    }

    private void CursorStateChange(CursorState cursorState)
    {
        switch (cursorState)
        {
            case CursorState.Normal:

                virtualStartPoint = null;

                timerDisposable = Observable.Timer(TimeSpan.FromSeconds(VRImportModelSceneManager.VIRTUAL_STATABLE_TIME)).Subscribe(v => {

                    m_zoomEnabled.Value = false;
                });

                break;
            case CursorState.Down:

                virtualStartPoint = PlayerManager.Instance.cursorManager.screenPosition;
                
                if (timerDisposable != null)
                    timerDisposable.Dispose();


                break;
        }
    }

    private float Sign(float screenPointX)
    {
        // Any x change that is not rightward, including none, counts as shrinking, so a purely
        // vertical drag shrinks by its length.
        return screenPointX - virtualStartPoint.Value.x > 0 ? 1 : -1;
    }

    private float Clamp01(float value)
    {
        if (value > 1)
        {
            return 1;
        }
        else if (value < 0)
        {
            return 0;
        }
        else
        {
            return value;
        }
    }

    private void SwitchControllerType(PlayerControllerType controllerType)
    {
        // Ignores the change unless the current controller is head or Virtual2D; in that case only
        // a switch to handle disables zoom.
        if (PlayerManager.Instance.GetCurrentController().controllerType.Equals(PlayerControllerType.Head) == false && PlayerManager.Instance.GetCurrentController().controllerType.Equals(PlayerControllerType.Virtual2D) == false)
        {
            return;
        }

        switch (controllerType)
        {
            case PlayerControllerType.Handle:
                m_zoomEnabled.Value = false;
                break;
            case PlayerControllerType.Head:
                break;
            case PlayerControllerType.Virtual2D:
                break;
            default:
                break;
        }
    }
}
