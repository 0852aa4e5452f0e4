/*
 * Rotates the target to follow the cursor controller's orientation while the cursor is held down.
 * ExecuteTarget stores the target, subscribes to cursor states and enables rotation. The hook set
 * in Init reacts when rotation turns off by dropping the cursor and timer subscriptions. Releasing
 * the cursor starts a timer that disables rotation after VIRTUAL_STATABLE_TIME seconds unless the
 * cursor goes down again. Switching to handle input while head or Virtual2D is current disables it
 * at once.
 */
using System;
using HRKit.Player.Internal;
using UniRx;
using UnityEngine;

public class VirtualExecuteModelRotate : ExecuteModelRotateBase
{
    private Transform m_executeTarget;
    private BoolReactiveProperty m_rotateEnabled;

    private CursorState cursorState;
    /// <summary>
    /// The field is static, so every instance shares the last sampled orientation; null means no
    /// sample has been taken since the last release.
    /// </summary>
    private static Quaternion? virutualLastQua;

    private const float VIRTUAL_ROTATE_SENSITIVITY = 2f;

    public VirtualExecuteModelRotate()
    {
        m_rotateEnabled = new BoolReactiveProperty();
    }

    override public void ExecuteProcess()
    {
        if (m_executeTarget != null && cursorState.Equals(CursorState.Down))
        {
            Quaternion currentQua = assistObject.rotation;

            // The product is the rotation made since the previous sample. Its Euler angles are
            // doubled and applied in world space, so a 1-degree turn about y turns the model 2
            // degrees.
            if (virutualLastQua != null)
                m_executeTarget.Rotate((currentQua * Quaternion.Inverse((Quaternion)virutualLastQua)).eulerAngles * VIRTUAL_ROTATE_SENSITIVITY, Space.World);

            virutualLastQua = currentQua;
        }
    }

    override public void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;

        // This subscription is dropped by the hook from Init as soon as rotation turns off.
        cursorStateDisposable = PlayerManager.Instance.cursorManager.cursorState.Subscribe(CursorStateChange);

        rotateEnabled.Value = true;
    }

    override public void ExecuteInterupt()
    {
        base.ExecuteInterupt();

        m_rotateEnabled.Value = false;
    }

    override public Transform executeTarget
    {
        get
        {
            return m_executeTarget;
        }
    }

    override public BoolReactiveProperty rotateEnabled
    {
        get
        {
            return m_rotateEnabled;
        }
    }

    private static Transform assistObject = null;

    override public void Init()
    {
        base.Init();

        assistObject = PlayerManager.Instance.cursorManager.controller;

        // Only the false branch acts. Disabling rotation by timer, interrupt, Deinit or a handle
        // switch ends the cursor and timer subscriptions.
        rotateEnabledDisposable = m_rotateEnabled.Subscribe(enalbed => {
            if (enalbed)
            {
            }
            else
            {
                if (cursorStateDisposable != null)
                    cursorStateDisposable.Dispose();
                if (timerDisposable != null)
                    timerDisposable.Dispose();
            }
        });

        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe(SwitchControllerType);
    }

    override public void Deinit()
    {
        base.Deinit();

        m_rotateEnabled.Value = false;

        rotateEnabledDisposable.Dispose();
        switchControllerTypeDisposable.Dispose();
    }

    private IDisposable cursorStateDisposable;
    private IDisposable timerDisposable;
    private IDisposable rotateEnabledDisposable;
    private IDisposable switchControllerTypeDisposable;

    private void CursorStateChange(CursorState cursorState)
    {
        this.cursorState = cursorState;

        switch (cursorState)
        {
            case CursorState.Normal:

                // Clearing the sample makes the next press start fresh instead of jumping by the
                // motion made while released.
                virutualLastQua = null;

                timerDisposable = Observable.Timer(System.TimeSpan.FromSeconds(VRImportModelSceneManager.VIRTUAL_STATABLE_TIME)).Subscribe(v => {
                    m_rotateEnabled.Value = false;
                });

                break;
            case CursorState.Down:
                if(timerDisposable != null)
                    timerDisposable.Dispose();
                break;
        }
    }

    private void SwitchControllerType(PlayerControllerType controllerType)
    {
        // Ignores the change unless the current controller is head or Virtual2D; in that case only
        // a switch to handle disables rotation.
        if (PlayerManager.Instance.GetCurrentController().controllerType.Equals(PlayerControllerType.Head) == false && PlayerManager.Instance.GetCurrentController().controllerType.Equals(PlayerControllerType.Virtual2D) == false)
        {
            return;
        }

        switch (controllerType)
        {
            case PlayerControllerType.Handle:
                m_rotateEnabled.Value = false;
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
