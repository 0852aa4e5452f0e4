/*
 * Turns horizontal pad input into a zoom percentage. After ExecuteTarget stores the target and
 * raises zoomEnabled, each ExecuteProcess call adds the pad's x times a sensitivity to the
 * target's current x scale and publishes the result as zoomPercent. The class writes only the
 * percentage, not the scale. Key 2, or the pad becoming non-interactable during zooming, lowers
 * the flag. Deinit lowers it too, then disposes the pad subscription and removes the key handler.
 */
using System;
using UniRx;
using UnityEngine;
using HRKit.Player;
using HRKit.Player.Internal;

public class PadExecuteModelZoom : ExecuteModelZoomBase
{
    BoolReactiveProperty m_zoomEnabled;
    FloatReactiveProperty m_zoomPercent;
    Transform m_executeTarget;

    /// <summary>
    /// Scale change per call at full pad deflection.
    /// </summary>
    const float PAD_SCALE_SENSITIVITY = 0.08f;

    IDisposable zoomDisposable;

    CompositeDisposable disposable = new CompositeDisposable();

    float directionValue;

    Vector3 vectorUp = Vector3.up;

    public PadExecuteModelZoom()
    {
        this.m_zoomEnabled = new BoolReactiveProperty(false);
        this.m_zoomPercent = new FloatReactiveProperty();
    }

    public override Transform executeTarget { get { return this.m_executeTarget; } }
    public override BoolReactiveProperty zoomEnabled { get { return this.m_zoomEnabled; } }
    public override FloatReactiveProperty zoomPercent { get { return this.m_zoomPercent; } }

    public override void Init()
    {
        base.Init();
        PlayerManager.Instance.peripheralManager.key2Event += Action2;

        m_zoomEnabled.Subscribe(enabled =>
        {
            if (enabled)
            {
                
            }
        }).AddTo(disposable);

        PlayerManager.Instance.peripheralManager.padInteractable.
            Where(__ => this.m_zoomEnabled.Value).
            Subscribe(interactable =>
        {
            if (!interactable)
            {
                this.m_zoomEnabled.Value = false;
            }
        }).AddTo(disposable);
    }

    public override void Deinit()
    {
        base.Deinit();
        // Lowered before disposal so outside observers of zoomEnabled see the session end.
        this.m_zoomEnabled.Value = false;
        disposable.Dispose();
        PlayerManager.Instance.peripheralManager.key2Event -= Action2;
    }

    public override void ExecuteTarget(Transform target)
    {
        this.m_executeTarget = target;
        this.m_zoomEnabled.Value = true;
    }

    public override void ExecuteProcess()
    {
        if (this.m_executeTarget == null)
        {
            return;
        }
        // Only the horizontal axis drives zoom; vertical input is ignored.
        directionValue = PlayerManager.Instance.peripheralManager.directionValue.Value.x;

        var newScaleValue = m_executeTarget.localScale.x;
        newScaleValue += directionValue * PAD_SCALE_SENSITIVITY;
        // Example: scale 1.5 with x = 1 gives 1.58, so zoomPercent is 0.29. At scale 1 with x =
        // -1, 0.92 maps to -0.04 and clamps to 0.
        this.m_zoomPercent.Value = Clamp01((newScaleValue - 1) / 2);
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        this.m_zoomEnabled.Value = false;
    }

    /// <summary>
    /// Values above 1 become 1 and values below 0 become 0.
    /// </summary>
    static float Clamp01(float value)
    {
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

    void Action2()
    {
        // Key 2 only ends zooming; it never starts it.
        if (m_zoomEnabled.Value)
        {
            m_zoomEnabled.Value = false;
        }
    }

    float Sign(Vector3 v1, Vector3 v2)
    {
        return Helper.VectorSide(v1, v2, vectorUp) ? -1 : 1;
    }
}
