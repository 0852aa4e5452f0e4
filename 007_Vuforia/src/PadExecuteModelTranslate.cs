/*
 * Centres the chosen model under pad control. ExecuteTarget raises translateEnabled and asks the
 * scene manager to move the model to the centre, with no completion callback. Whenever the flag
 * falls, whether by key 2, by the pad losing interactability, by an interrupt or by Deinit, the
 * Init handler calls ToCenterDisposable on the scene manager. ExecuteProcess does nothing.
 */
using System;
using UniRx;
using UnityEngine;
using HRKit.Player;
using HRKit.Player.Internal;

public class PadExecuteModelTranslate : ExecuteModelTranslateBase
{
    Transform m_executeTarget;
    BoolReactiveProperty m_translateEnabled;

    CompositeDisposable disposable = new CompositeDisposable();

    public override Transform executeTarget { get { return this.m_executeTarget; } }
    public override BoolReactiveProperty translateEnabled { get { return this.m_translateEnabled; } }

    public PadExecuteModelTranslate()
    {
        this.m_translateEnabled = new BoolReactiveProperty(false);
    }

    public override void Init()
    {
        base.Init();
        PlayerManager.Instance.peripheralManager.key2Event += Action2;
        m_translateEnabled.Subscribe(enabled =>
        {
            if (enabled)
            {
                return;
            }
            // This also runs once at subscription with the initial false value, so
            // ToCenterDisposable is already called during Init.
            VRImportModelSceneManager.Instance.ToCenterDisposable();
        }).AddTo(disposable);

        // Only reacts while translating; losing interactability then ends the session.
        PlayerManager.Instance.peripheralManager.padInteractable.
            Where(__ => this.m_translateEnabled.Value).
            Subscribe(interactable =>
        {
            if (!interactable)
            {
                this.m_translateEnabled.Value = false;
            }
        }).AddTo(disposable);
    }

    public override void Deinit()
    {
        base.Deinit();
        this.m_translateEnabled.Value = false;
        disposable.Dispose();
        PlayerManager.Instance.peripheralManager.key2Event -= Action2;
    }

    public override void ExecuteProcess()
    {
        
    }

    public override void ExecuteTarget(Transform target)
    {
        this.m_executeTarget = target;
        m_translateEnabled.Value = true;
        VRImportModelSceneManager.Instance.ModelToCenter(null);
    }

    public override void ExecuteInterupt()
    {
        base.ExecuteInterupt();
        m_translateEnabled.Value = false;
    }

    void Action2()
    {
        // Key 2 only ends translation here; it never starts it.
        if (m_translateEnabled.Value)
        {
            m_translateEnabled.Value = false;
        }
    }
}
