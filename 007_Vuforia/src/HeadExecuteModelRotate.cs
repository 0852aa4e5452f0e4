/*
 * Rotates the chosen model with head movement. Once ExecuteTarget receives a target, each
 * ExecuteProcess call publishes the current facing rotation, and each consecutive pair of
 * rotations is turned into a scaled rotation applied to the target. The rotateEnabled flag ends a
 * session: Init wires it so that lowering it drops the head-to-model subscription, so Init must
 * run before ExecuteTarget. When the callback given to MonitorFacingStatble runs, a coroutine
 * eases the model container back to identity and clears the flag. Switching to a hand controller,
 * or a cursor that starts tracking, cuts the session short and snaps the container back at once.
 */
using System;
using UnityEngine;
using HRKit.Player;
using DG.Tweening;
using HRKit.Player.Internal;
using UniRx;
using System.Collections.Generic;
using System.Collections;

public class HeadExecuteModelRotate : ExecuteModelRotateBase
{
    Transform m_executeTarget;
    public override Transform executeTarget { get { return m_executeTarget; } }
    public override BoolReactiveProperty rotateEnabled { get { return m_rotateEnabled; } }
    
    Transform modelContainer;
    BoolReactiveProperty m_rotateEnabled;

    /// <summary>
    /// Holds the latest facing rotation. It is created in ExecuteTarget together with the target,
    /// so the target check in ExecuteProcess also guards this property against being null.
    /// </summary>
    QuaternionReactiveProperty rotate;
    IDisposable rotateDisposable;
    IDisposable rotateBackDisposable;
    IDisposable rotateEnabledDisposable;
    IDisposable switchControllerTypeDisposable;
    IDisposable isTrackDisposable;
    
    /// <summary>
    /// Multiplier on each head-rotation delta; it is also the Lerp speed used when easing the
    /// container back.
    /// </summary>
    const float HEAD_ROTATE_SENSITIVITY = 3;

    public HeadExecuteModelRotate()
    {
        m_rotateEnabled = new BoolReactiveProperty(false);
        // Cached once here, so VRModelSceneManager must already exist when this class is
        // constructed.
        modelContainer = VRModelSceneManager.Instance.modelContainer.transform;
    }

    public override void ExecuteProcess()
    {
        if (!executeTarget)
        {
            return;
        }

        // Publishing the facing rotation drives the Buffer(2, 1) pipeline set up in ExecuteTarget.
        rotate.Value = PlayerManager.Instance.FacingRotation();
    }

    public override void ExecuteTarget(Transform target)
    {
        m_executeTarget = target;
        VRImportModelSceneManager.Instance.MoveModelContainerUnderCamera(true);
        rotate = new QuaternionReactiveProperty(PlayerManager.Instance.FacingRotation());
        // Buffer(2, 1) yields overlapping [previous, current] pairs. The property emits its
        // initial value on subscribe, so the first pair arrives after the first change.
        rotateDisposable = 
            rotate.
            Buffer(2, 1).
            Subscribe(list => 
            {
                // The delta previous * inverse(current) is scaled per Euler component. For a 1°
                // turn about one axis the Euler value can read 359, and 359 * 3 = 1077, which
                // Rotate treats as -3°, so wraparound still gives triple the head motion.
                executeTarget.Rotate(((list[0] * Quaternion.Inverse(list[1])).eulerAngles) * HEAD_ROTATE_SENSITIVITY, Space.Self);
            });

        VRImportModelSceneManager.Instance.MonitorFacingStatble(() =>
        {
            this.rotateBackDisposable = Observable.FromMicroCoroutine(IModelContainerBack).Subscribe();
        });
        m_rotateEnabled.Value = true;
    }

    public override void Init()
    {
        base.Init();
        // Lowering the flag by any path (interrupt, controller switch, end of the coroutine or
        // Deinit) disposes the current head-to-model subscription.
        rotateEnabledDisposable = m_rotateEnabled.Subscribe(enabled =>
        {
            if (enabled)
            {
                return;
            }
            if (rotateDisposable != null)
            {
                rotateDisposable.Dispose();
            }
        });
        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe<PlayerControllerType>(SwitchControllerType);
    }

    public override void Deinit()
    {
        base.Deinit();
        // Lowered before rotateEnabledDisposable is disposed, so the Init handler still runs and
        // drops the rotation subscription.
        m_rotateEnabled.Value = false;
        rotateEnabledDisposable.Dispose();
        if (rotateBackDisposable != null)
        {
            rotateBackDisposable.Dispose();
        }
        if (isTrackDisposable != null)
        {
            isTrackDisposable.Dispose();
        }
        switchControllerTypeDisposable.Dispose();
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        m_rotateEnabled.Value = false;
    }

    IEnumerator IModelContainerBack()
    {
        if (rotateDisposable != null)
        {
            rotateDisposable.Dispose();
        }
        VRImportModelSceneManager.Instance.MoveModelContainerUnderCamera(false);
        Quaternion original = Quaternion.identity;
        // Lerp by 3 * deltaTime closes a fraction of the remaining angle each frame. At 60 fps
        // that is 0.05, about 5% per frame, and the loop stops once the container is within 0.1°
        // of identity.
        while (Quaternion.Angle(this.modelContainer.rotation, original) > 0.1f)
        {
            this.modelContainer.rotation = Quaternion.Lerp(this.modelContainer.rotation, original, HEAD_ROTATE_SENSITIVITY * Time.deltaTime);
            yield return null;
        }
        rotateBackDisposable.Dispose();
        // Snaps away the last sub-0.1° remainder so the container ends exactly at identity.
        this.modelContainer.rotation = original;
        m_rotateEnabled.Value = false;
    }

    void SwitchControllerType(PlayerControllerType controllerType)
    {
        var type = PlayerManager.Instance.GetCurrentController().controllerType;
        // The handler acts only while the current controller is a head type; the emitted value
        // then picks the reaction.
        if (type != PlayerControllerType.HEAD && type != PlayerControllerType.HEAD_CURSOR)
        {
            return;
        }
        switch (controllerType)
        {
            case PlayerControllerType.HAND:
                SwitchInterupt();
                break;
            case PlayerControllerType.HEAD:
                break;
            case PlayerControllerType.HEAD_CURSOR:
                // Subscribes to cursor tracking only once. When the cursor starts tracking, the
                // head session is interrupted.
                if (isTrackDisposable == null)
                {
                    isTrackDisposable = PlayerManager.Instance.cursorManager.isTracking.Subscribe(tracking =>
                    {
                        if (tracking)
                        {
                            SwitchInterupt();
                        }
                    });
                }
                break;
            default:
                break;
        }

    }

    void SwitchInterupt()
    {
        VRImportModelSceneManager.Instance.MoveModelContainerUnderCamera(false);
        VRImportModelSceneManager.Instance.FacingDisposable();
        if (rotateBackDisposable != null)
        {
            rotateBackDisposable.Dispose();
        }
        // Unlike the coroutine, this resets the container immediately, with no easing.
        modelContainer.rotation = Quaternion.identity;
        this.m_rotateEnabled.Value = false;
    }
}
