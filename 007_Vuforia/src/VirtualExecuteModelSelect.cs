/*
 * Chooses the selected object from cursor presses. On each press it casts a ray from the cursor's
 * screen position through the main camera and writes the object it hits to selectTarget. Presses
 * made while a rotate, zoom or translate is active, and hits on the UI layer, leave the selection
 * unchanged; a miss clears it. ExecuteProcess is empty, so all of the work happens in the
 * cursor-state handler subscribed in Init.
 */
using System;
using UniRx;
using UnityEngine;

public class VirtualExecuteModelSelect : ExecuteModelSelectBase
{
    private RaycastHit selectTargetRayInfo;
    private GameObject selectTempObject;

    override public void ExecuteProcess()
    {

    }

    private IDisposable cursorStateDisposable;

    override public void Init()
    {
        base.Init();

        cursorStateDisposable = PlayerManager.Instance.cursorManager.cursorState.Subscribe(CursorStateChange);
    }

    override public void Deinit()
    {
        base.Deinit();

        if (cursorStateDisposable != null)
            cursorStateDisposable.Dispose();
    }

    private void CursorStateChange(CursorState cursorState)
    {
        switch (cursorState)
        {
            case CursorState.Normal:
                break;
            case CursorState.Down:

                if (VRImportModelSceneManager.Instance.isRotate || VRImportModelSceneManager.Instance.isZoom || VRImportModelSceneManager.Instance.isTranslate)
                    return;

                Vector2 screenPoint = PlayerManager.Instance.cursorManager.screenPosition;
                Ray ray = Camera.main.ScreenPointToRay(screenPoint);

                if (Helper.Raycast(ray, out selectTargetRayInfo))
                {
                    GameObject go = selectTargetRayInfo.collider ? selectTargetRayInfo.collider.gameObject : null;

                    // A hit on the UI layer returns early, so the current selection stays as it
                    // is.
                    if (go != null && go.layer.Equals(LayerMask.NameToLayer("UI")))
                    {
                        return;
                    }

                    if (go != null)
                    {
                        // selectTempObject mirrors the last object written, so a later miss can
                        // tell whether there is anything to clear.
                        selectTempObject = go;
                        selectTarget.Value = go;
                    }
                    else
                    {
                        // Clearing only when something was selected avoids pushing repeated null
                        // values to selectTarget subscribers.
                        if (selectTempObject != null)
                        {
                            selectTempObject = null;
                            selectTarget.Value = null;
                        }
                    }
                }
                else
                {
                    if (selectTempObject != null)
                    {
                        selectTempObject = null;
                        selectTarget.Value = null;
                    }
                }
                break;
        }
    }
}
