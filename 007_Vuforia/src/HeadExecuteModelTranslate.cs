/*
 * Centres the chosen model for head-controlled translation. ExecuteTarget raises translateEnabled
 * and asks the scene manager to move the model to the centre. Only from that call's callback does
 * it start MonitorFacingStatble, whose own callback lowers the flag. ExecuteProcess does nothing,
 * because the work lives in the scene manager callbacks. A hand controller, or a cursor that
 * begins tracking, ends the session early through SwitchControllerInterupt.
 */
using System;
using UniRx;
using UnityEngine;
using HRKit.Player;
using HRKit.Player.Internal;

public class HeadExecuteModelTranslate : ExecuteModelTranslateBase
{
    BoolReactiveProperty m_translateEnabled;
    Transform m_executeTarget;
    IDisposable switchControllerTypeDisposable;
    IDisposable isTrackDisposable;

    public override Transform executeTarget { get { return this.m_executeTarget; } }
    public override BoolReactiveProperty translateEnabled { get { return this.m_translateEnabled; } }

    public HeadExecuteModelTranslate()
    {
        this.m_translateEnabled = new BoolReactiveProperty(false);
    }

    public override void ExecuteProcess()
    {
        
    }

    public override void ExecuteTarget(Transform target)
    {
        this.m_executeTarget = target;
        // Raised before the move, so observers see the session as active while centering.
        this.m_translateEnabled.Value = true;
        VRImportModelSceneManager.Instance.ModelToCenter(() =>
        {
            // Facing monitoring begins only inside ModelToCenter's callback, which chains the two
            // steps in order.
            VRImportModelSceneManager.Instance.MonitorFacingStatble(() =>
            {
                this.m_translateEnabled.Value = false;
            });
        });
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        this.m_translateEnabled.Value = false;
    }

    public override void Init()
    {
        base.Init();
        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe<PlayerControllerType>(SwitchControllerType);
    }

    public override void Deinit()
    {
        base.Deinit();
        this.m_translateEnabled.Value = false;
        if (switchControllerTypeDisposable != null)
        {
            switchControllerTypeDisposable.Dispose();
        }
        if (isTrackDisposable != null)
        {
            isTrackDisposable.Dispose();
        }
    }

    void SwitchControllerType(PlayerControllerType controllerType)
    {
        var type = PlayerManager.Instance.GetCurrentController().controllerType;
        // Only head-type controllers react; the emitted value chooses the response.
        if (type != PlayerControllerType.HEAD && type != PlayerControllerType.HEAD_CURSOR)
        {
            return;
        }
        switch (controllerType)
        {
            case PlayerControllerType.HAND:
                SwitchControllerInterupt();
                break;
            case PlayerControllerType.HEAD:
                break;
            case PlayerControllerType.HEAD_CURSOR:
                // Guarded so that repeated HEAD_CURSOR emissions add only one tracking
                // subscription.
                if (isTrackDisposable == null)
                {
                    isTrackDisposable = PlayerManager.Instance.cursorManager.isTracking.Subscribe(tracking =>
                    {
                        if (tracking)
                        {
                            SwitchControllerInterupt();
                        }
                    });
                }
                break;
            default:
                break;
        }

    }

    void SwitchControllerInterupt()
    {
        // Stops facing monitoring through the scene manager before lowering the flag.
        VRImportModelSceneManager.Instance.FacingDisposable();
        this.m_translateEnabled.Value = false;
    }
}
