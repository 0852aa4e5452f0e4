using UnityEngine;

/// <summary>
/// 世界空间画布适配: places a world-space canvas in front of a UI camera, at the canvas's plane
/// distance, facing it and sized to fill its view as a screen-space canvas would.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class WorldspaceCanvasAdaptation : MonoBehaviour
{
    public void Init(Camera uiCamera)
    {
        var canvas = GetComponent<Canvas>();
        var rect = GetComponent<RectTransform>();
        canvas.worldCamera = uiCamera;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        var viewHeight = 2f * canvas.planeDistance * Mathf.Tan(uiCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        transform.position = uiCamera.transform.position + uiCamera.transform.forward * canvas.planeDistance;
        transform.rotation = uiCamera.transform.rotation;
        transform.localScale = Vector3.one * (viewHeight / Screen.height);
    }
}
