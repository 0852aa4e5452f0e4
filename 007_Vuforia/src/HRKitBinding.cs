/*
 * Connects HRKit's PlayerInvoke events to handlers that register UI canvases with the player and
 * move objects into containers kept across scenes. A canvas registered with adaptation becomes a
 * world-space child of the player's UI container. Every such canvas is then re-initialised against
 * the current controller's first UI camera. Objects flagged to persist get a tag that
 * ClearExtensionUI uses to leave them out of its list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using HRKit.Player.Internal;
using HRKit.Player;

public class HRKitBinding {
    /// <summary>
    /// Needs PlayerManager.Instance ready, since two handlers are bound to its managers here; each
    /// extra call adds every handler again.
    /// </summary>
    public static void Init(){
        PlayerInvoke.setAsHRUIEvent += SetAsHRUI;
        PlayerInvoke.markDontDestroyEvent += MarkAsDontDestroy;
        PlayerInvoke.eyesAimEvent += PlayerManager.Instance.eyesAimManager.SetEyesAimData;
        PlayerInvoke.settingPanelVisibleEvent += PlayerManager.Instance.settingManager.SetActive;
    }

    public static void AdaptationWorldSpace()
    {
        // Before a scene is entered no controller is set up; VRImportSceneManager.Start adapts again.
        if (!PlayerManager.Instance.entranceScene.Value) return;
        // Every adapted canvas is re-initialised, not just a new one, so all of them point at the
        // current controller's camera.
        ExtensionUI().ForEach(__ =>
        {
            var canvasAdaptation = __.GetComponent<WorldspaceCanvasAdaptation>();
            canvasAdaptation.Init(PlayerManager.Instance.GetCurrentController().uiCamera[0]);
        });
    }

    public static List<GameObject> ClearExtensionUI(bool clearAll)
    {
        // Returns the canvases only; nothing is destroyed here. With clearAll false, canvases
        // tagged to persist are left out.
        if(clearAll) return ExtensionUI();
        return ExtensionUI().Where(__ => __.tag != "Extension Dont Destroy").ToList();
    }

    private static List<GameObject> adaptationWorldspaceUIList = new List<GameObject>();

    private static void SetAsHRUI(GameObject target ,bool adaptation)
    {
        if (!target.GetComponent(typeof(Canvas)))
        {
            Debug.LogErrorFormat("{0}无Canvas",target.name);
            return;
        }
        if (target.GetComponent(typeof(GraphicRaycaster)))
        {
            Debug.LogErrorFormat("{0}已存在GraphicRaycaster",target.name);
            return;
        }
        if (adaptation && target.GetComponent(typeof(WorldspaceCanvasAdaptation)))
        {
            Debug.LogErrorFormat("{0}已存在Adaptation", target.name);
            return;
        }
        // HRGraphicRaycast is added at most once per target.
        var graphicRaycast = target.GetComponent<HRGraphicRaycast>();
        if (!graphicRaycast)
        {
            graphicRaycast = target.AddComponent<HRGraphicRaycast>();
        }

        if (adaptation)
        {
            // Moving under uiContainer puts the canvas into the set ExtensionUI finds.
            target.transform.SetParent(PlayerData.mediaPlayerData.uiContainer.transform);
            var canvas = target.GetComponent<Canvas>();
            if (canvas.renderMode != RenderMode.WorldSpace)
            {
                canvas.renderMode = RenderMode.WorldSpace;
            }
            target.AddComponent<WorldspaceCanvasAdaptation>();

            AdaptationWorldSpace();
        }
    }

    private static void MarkAsDontDestroy(GameObject target ,DontDestroyType dontDestroyType ,bool dontDestroy)
    {
        if (target == null)
        {
            Debug.LogError("MarkAsDontDestroy目标为空");
            return;
        }

        if (dontDestroy)
        {
            target.tag = "Extension Dont Destroy";
        }
        else
        {
            target.tag = "Untagged";
        }

        switch (dontDestroyType)
        {
            case DontDestroyType.CAMERA_CROSS:
                target.transform.SetParent(PlayerData.mediaPlayerData.dontDestroyContainer.transform);
                break;
            case DontDestroyType.UI_CROSS:
                // Only canvases not already adapted are handled here; unmarking with false changes
                // just the tag.
                if (!target.GetComponent(typeof(WorldspaceCanvasAdaptation)))
                {
                    if (dontDestroy)
                    {
                        // Registers without adaptation, so the canvas stays out of uiContainer and
                        // out of ExtensionUI.
                        SetAsHRUI(target, false);
                        target.transform.SetParent(PlayerData.mediaPlayerData.dontDestroyContainer.transform);
                    }
                }
                break;
            case DontDestroyType.CENTER:
                target.transform.SetParent(PlayerData.mediaPlayerData.centerObject.transform);
                break;
            default:
                break;
        }
    }

    private static List<GameObject> ExtensionUI()
    {
        var list = new List<GameObject>();
        // Only direct children of uiContainer are checked.
        foreach (Transform item in PlayerData.mediaPlayerData.uiContainer.transform)
        {
            if (item.GetComponent(typeof(WorldspaceCanvasAdaptation)))
            {
                list.Add(item.gameObject);
            }
        }
        return list;
    }
}
