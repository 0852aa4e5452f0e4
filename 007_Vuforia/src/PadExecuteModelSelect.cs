/*
 * Selects a model part with the pad's key 1. The key event only sets buttonDown, and the next
 * ExecuteProcess call consumes it with a single raycast along the player's ray. A hit sets
 * selectTarget and a miss clears any earlier selection; nothing happens while rotate, zoom or
 * translate is active. While something is selected, the pad becoming non-interactable clears the
 * selection.
 */
using System;
using UniRx;
using UnityEngine;
using HRKit.Player;
using HRKit.Player.Internal;

public class PadExecuteModelSelect : ExecuteModelSelectBase
{
    /// <summary>
    /// Set by the key handler and consumed by ExecuteProcess, so one press yields at most one
    /// raycast.
    /// </summary>
    bool buttonDown;
    GameObject selectTempObject;
    CompositeDisposable disposable = new CompositeDisposable();

    public PadExecuteModelSelect()
    {
    }

    public override void ExecuteProcess()
    {
        if (buttonDown)
        {
            // Cleared before the checks, so a press made during a manipulation is dropped rather
            // than deferred.
            buttonDown = false;
            if (!(VRImportModelSceneManager.Instance.isRotate || VRImportModelSceneManager.Instance.isZoom || VRImportModelSceneManager.Instance.isTranslate))
            {
                RaycastHit hit;
                if (Helper.Raycast(PlayerManager.Instance.GetRay(), out hit))
                {
                    // Hits on layer 5, Unity's UI layer, leave the selection unchanged.
                    if (hit.collider && hit.collider.gameObject.layer == 5)
                    {
                        return;
                    }
                    if (hit.collider.gameObject)
                    {
                        selectTempObject = hit.collider.gameObject;
                        selectTarget.Value = selectTempObject;
                    }
                    else if (selectTempObject)
                    {
                        selectTempObject = null;
                        selectTarget.Value = null;
                    }
                }
                else if (selectTempObject)
                {
                    selectTempObject = null;
                    selectTarget.Value = null;
                }
            }
        }
    }

    public override void Init()
    {
        base.Init();
        PlayerManager.Instance.peripheralManager.key1Event += PeripheralManager_key1Event;

        // The GameObject's implicit bool makes this filter pass only while a selection exists.
        PlayerManager.Instance.peripheralManager.padInteractable.Where(__ => this.selectTarget.Value).Subscribe(interactable =>
        {
            if (!interactable)
            {
                selectTarget.Value = null;
            }
        }).AddTo(disposable);
    }

    void PeripheralManager_key1Event()
    {
        buttonDown = true;
    }

    public override void Deinit()
    {
        base.Deinit();
        this.disposable.Dispose();
        PlayerManager.Instance.peripheralManager.key1Event -= PeripheralManager_key1Event;
    }

}
