/*
 * Rotates the chosen model from the touchpad. ExecuteTarget stores the target and raises
 * rotateEnabled, and every ExecuteProcess call turns the pad's current x and y into small
 * rotations about the target's own axes. The session ends when key 2 is pressed, or when the pad
 * stops being interactable while rotation is on. Deinit removes the key handler and disposes the
 * pad subscription.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using HRKit.Player;
using HRKit.Player.Internal;

public class PadExecuteModelRotate : ExecuteModelRotateBase
{
    Transform m_executeTarget;
    public override Transform executeTarget { get { return m_executeTarget; } }

    BoolReactiveProperty m_rotateEnabled;
    public override BoolReactiveProperty rotateEnabled { get { return m_rotateEnabled; } }

    CompositeDisposable disposable = new CompositeDisposable();
    
    Vector3 vectorDown = Vector3.down;
    Vector3 vectorRight = Vector3.right;
    Vector3 vectorBack = Vector3.back;

    Vector2 padDirection;

    /// <summary>
    /// Degrees per call at full pad deflection.
    /// </summary>
    const float PAD_ROTATE_SENSITIVITY = 3;

    public PadExecuteModelRotate()
    {
        m_rotateEnabled = new BoolReactiveProperty(false);
    }

    public override void Init()
    {
        base.Init();
        PlayerManager.Instance.peripheralManager.key2Event += Action2;
        
        m_rotateEnabled.Subscribe(enabled =>
        {
            if (enabled)
            {
            }
        }).AddTo(disposable);

        // Where passes pad changes only while rotating, so losing interactability outside a
        // session has no effect.
        PlayerManager.Instance.peripheralManager.padInteractable.Where(__ => m_rotateEnabled.Value).Subscribe(interactable =>
        {
            if (!interactable)
            {
                m_rotateEnabled.Value = false;
            }
        }).AddTo(disposable);
    }

    public override void Deinit()
    {
        base.Deinit();
        m_rotateEnabled.Value = false;
        disposable.Dispose();
        PlayerManager.Instance.peripheralManager.key2Event -= Action2;
    }

    public override void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;
        m_rotateEnabled.Value = true;
    }

    public override void ExecuteProcess()
    {
        if (m_executeTarget == null)
        {
            return;
        }

        // The pad direction is read fresh on each call. With x = 0.5 the target turns 1.5° about
        // its local down axis that frame.
        padDirection = PlayerManager.Instance.peripheralManager.directionValue.Value;

        m_executeTarget.Rotate(vectorDown, padDirection.x * PAD_ROTATE_SENSITIVITY, Space.Self);
        // Pitch uses y about the local right axis and is applied after the first turn.
        m_executeTarget.Rotate(vectorRight, padDirection.y * PAD_ROTATE_SENSITIVITY, Space.Self);
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        m_rotateEnabled.Value = false;
    }

    /// <summary>
    /// control enable switch
    /// </summary>
    void Action2()
    {
        // Key 2 only turns rotation off here; it never turns it on.
        if (m_rotateEnabled.Value)
        {
            m_rotateEnabled.Value = false;
        }
    }
}
