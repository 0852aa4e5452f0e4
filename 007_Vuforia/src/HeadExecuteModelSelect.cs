/*
 * Lets the user pick a model part by gazing at it. Whenever the aimed-at object changes and no
 * rotate, zoom or translate is active, that object gets a SupperButton whose completion sets
 * selectTarget. Each object receives the completion handler only once, tracked in
 * fillCallbackObject, which FillObjectActive also uses to switch all of those buttons off or on
 * together. Aiming at nothing, at layer 5 or during a manipulation switches them off. Moving to a
 * hand controller, or losing cursor tracking, switches them back on.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using HRKit.Player;
using HRKit.Player.Internal;

public class HeadExecuteModelSelect : ExecuteModelSelectBase
{
    IDisposable selectDisposable;
    IDisposable isTrackDisposable;
    IDisposable switchControllerTypeDisposable;
    /// <summary>
    /// Objects that already carry this class's onComplete handler. Without this list, a second +=
    /// would stack another handler on the same button.
    /// </summary>
    List<GameObject> fillCallbackObject = new List<GameObject>();

    public HeadExecuteModelSelect()
    {

    }

    public override void ExecuteProcess()
    {
        
    }

    public override void Init()
    {
        base.Init();
        selectDisposable = PlayerManager.Instance.eyesAimManager.currentSelectGameObject.Subscribe<GameObject>(select =>
        {
            // Layer 5 is Unity's built-in UI layer, so gazing at UI never arms a model selection.
            if (!(VRImportModelSceneManager.Instance.isRotate || VRImportModelSceneManager.Instance.isZoom || VRImportModelSceneManager.Instance.isTranslate) && 
                select && 
                select.layer != 5)
            {
                var button = select.GetComponent(typeof(SupperButton)) as SupperButton;
                // A child of the scene manager's current selection is already selected, so its
                // button is disabled rather than armed again.
                if (VRImportModelSceneManager.Instance.selectTarget == select.transform.parent)
                {
                    if (button)
                    {
                        button.enabled = false;
                    }
                    return;
                }
                if (!button)
                {
                    button = select.AddComponent<SupperButton>();
                }

                if (!button.enabled)
                {
                    button.enabled = true;
                }

                if (!fillCallbackObject.Contains(select))
                {
                    // A zero fill time is replaced with 1.5; any other preset value is kept.
                    if (button.fillTime == 0)
                    {
                        button.fillTime = 1.5f;
                    }
                    button.onComplete += () =>
                    {
                        button.enabled = false;
                        selectTarget.Value = select.transform.gameObject;

                    };
                    fillCallbackObject.Add(select);
                }
            }
            else
            {
                FillObjectActive(false);
            }
        });
        switchControllerTypeDisposable = PlayerManager.Instance.controllerType.Subscribe<PlayerControllerType>(SwitchControllerType);
    }

    public override void Deinit()
    {
        base.Deinit();
        if (selectDisposable != null)
        {
            selectDisposable.Dispose();
        }
        // Clearing the list only forgets the objects; their buttons and handlers stay attached.
        fillCallbackObject.Clear();
        if (isTrackDisposable != null)
        {
            isTrackDisposable.Dispose();
        }
        switchControllerTypeDisposable.Dispose();
    }

    void FillObjectActive(bool active)
    {
        fillCallbackObject.ForEach(__ =>
        {
            __.GetComponent<SupperButton>().enabled = active;
        });
    }

    void SwitchControllerType(PlayerControllerType controllerType)
    {
        // Unlike the other head handlers, this one reacts only when the current controller is
        // HEAD, not HEAD_CURSOR.
        if (PlayerManager.Instance.GetCurrentController().controllerType != PlayerControllerType.HEAD)
        {
            return;
        }
        switch (controllerType)
        {
            case PlayerControllerType.HAND:
                FillObjectActive(true);
                break;
            case PlayerControllerType.HEAD:
                break;
            case PlayerControllerType.HEAD_CURSOR:
                if (isTrackDisposable == null)
                {
                    isTrackDisposable = PlayerManager.Instance.cursorManager.isTracking.Subscribe(tracking =>
                    {
                        // When the cursor stops tracking, the gaze buttons become usable again.
                        if (!tracking)
                        {
                            FillObjectActive(true);
                        }
                    });
                }
                break;
            default:
                break;
        }
    }
}
