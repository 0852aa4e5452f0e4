/*
 * Turns head sweeps into a zoom percentage for the chosen model. After ExecuteTarget, each
 * ExecuteProcess call publishes the facing direction, and each consecutive pair of directions adds
 * a signed, scaled angle to the target's current x scale. The result is mapped to zoomPercent,
 * from 0 at scale 1 to 1 at scale 3; this class never writes the scale itself. Lowering
 * zoomEnabled, through MonitorFacingStatble's callback, an interrupt, a controller switch or
 * Deinit, disposes the pairing subscription via the handler set in Init.
 */
using System;
using HRKit.Player;
using HRKit.Player.Internal;
using UniRx;
using UnityEngine;

public class HeadExecuteModelZoom : ExecuteModelZoomBase
{
    Transform m_executeTarget;
    BoolReactiveProperty m_zoomEnabled;
    FloatReactiveProperty m_zoomPercent;
    /// <summary>
    /// Latest facing direction. It is created in ExecuteTarget together with the target, so the
    /// target check in ExecuteProcess also covers it.
    /// </summary>
    Vector3ReactiveProperty facingDirection;
    IDisposable zoomDisposable;
    IDisposable zoomEnabledDisposable;
    IDisposable switchControllerTypeDisposable;
    IDisposable isTrackDisposable;

    /// <summary>
    /// Scale added per degree of head sweep.
    /// </summary>
    const float HEAD_SCALE_SENSITIVITY = 0.13f;

    Vector3 vectorUp = Vector3.up;

    public HeadExecuteModelZoom()
    {
        this.m_zoomEnabled = new BoolReactiveProperty(false);
        this.m_zoomPercent = new FloatReactiveProperty();
    }

    public override Transform executeTarget { get { return this.m_executeTarget; } }
    public override BoolReactiveProperty zoomEnabled { get { return this.m_zoomEnabled; } }
    public override FloatReactiveProperty zoomPercent { get { return this.m_zoomPercent; } }

    public override void ExecuteProcess()
    {
        if (!executeTarget)
        {
            return;
        }

        facingDirection.Value = PlayerManager.Instance.FacingDirection();
    }

    public override void ExecuteTarget(Transform target)
    {
        this.m_executeTarget = target;
        facingDirection = new Vector3ReactiveProperty(PlayerManager.Instance.FacingDirection());
        // Buffer(2, 1) gives overlapping [previous, current] direction pairs, starting after the
        // first change.
        zoomDisposable = 
            facingDirection.
            Buffer(2, 1).
            Subscribe(__ => 
            {
                var newScaleValue = executeTarget.localScale.x;
                // Example: at scale 1, a 2° sweep with sign +1 gives 1 + 2 * 0.13 = 1.26.
                newScaleValue += Sign(__[0],__[1]) * Vector3.Angle(__[0], __[1]) * HEAD_SCALE_SENSITIVITY;
                // (scale - 1) / 2 maps scale 1..3 onto 0..1. The 1.26 above gives 0.13, while
                // scale 4 would give 1.5 and clamp to 1.
                this.m_zoomPercent.Value = Clamp01((newScaleValue - 1) / 2);
            });

        VRImportModelSceneManager.Instance.MonitorFacingStatble(() =>
        {
            this.m_zoomEnabled.Value = false;
        });
        this.m_zoomEnabled.Value = true;
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        this.m_zoomEnabled.Value = false;
    }

    public override void Init()
    {
        base.Init();
        zoomEnabledDisposable = m_zoomEnabled.Subscribe(enabled =>
        {
            if (enabled)
            {
                return;
            }
            if (zoomDisposable != null)
            {
                zoomDisposable.Dispose();
            }
        });
        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe<PlayerControllerType>(SwitchControllerType);
    }

    public override void Deinit()
    {
        base.Deinit();
        // Lowered before zoomEnabledDisposable is disposed, so the Init handler still drops the
        // pairing subscription.
        this.m_zoomEnabled.Value = false;
        zoomEnabledDisposable.Dispose();
        if (isTrackDisposable != null)
        {
            isTrackDisposable.Dispose();
        }
        switchControllerTypeDisposable.Dispose();
    }

    float Sign(Vector3 v1, Vector3 v2)
    {
        // Returns -1 when Helper.VectorSide reports true for the pair about world up, otherwise
        // +1. A zero sweep adds nothing whatever the sign.
        return Helper.VectorSide(v1, v2, vectorUp) ? -1 : 1;
    }

    static float Clamp01(float value)
    {
        // Values above 1 become 1 and values below 0 become 0; NaN fails both tests and passes
        // through unchanged.
        if (value > 1)
        {
            return 1;
        }
        if (value < 0)
        {
            return 0;
        }
        return value;
    }

    void SwitchControllerType(PlayerControllerType controllerType)
    {
        var type = PlayerManager.Instance.GetCurrentController().controllerType;
        if (type != PlayerControllerType.HEAD && type != PlayerControllerType.HEAD_CURSOR)
        {
            return;
        }
        switch (controllerType)
        {
            case PlayerControllerType.HAND:
                // A hand controller ends the zoom at once, and the Init handler then disposes the
                // pairing.
                this.m_zoomEnabled.Value = false;
                break;
            case PlayerControllerType.HEAD:
                break;
            case PlayerControllerType.HEAD_CURSOR:
                if (isTrackDisposable == null)
                {
                    isTrackDisposable = PlayerManager.Instance.cursorManager.isTracking.Subscribe(tracking =>
                    {
                        if (tracking)
                        {
                            this.m_zoomEnabled.Value = false;
                        }
                    });
                }
                break;
            default:
                break;
        }
    }
}
