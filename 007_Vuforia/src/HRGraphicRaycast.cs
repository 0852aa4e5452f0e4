/*
 * Raycaster for a UI canvas that is aimed by a hand controller instead of the screen pointer. It
 * takes the controller ray from PlayerManager and can find the nearest 3D or 2D physics hit as a
 * blocking distance. It then projects the ray's far point into the current controller's UI camera
 * and tests the canvas's graphics at that screen point. Hits are sorted by depth, filtered for
 * facing and distance, and appended as RaycastResults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("Event/HRGraphic Raycast")]
public class HRGraphicRaycast : BaseRaycaster
{
    public enum BlockingObjects
    {
        None = 0,
        TwoD = 1,
        ThreeD = 2,
        All = 3,
    }

    public bool ignoreReversedGraphics = true;

    public BlockingObjects blockingObjects = BlockingObjects.None;

    /// <summary>
    /// -1 sets every layer bit, so by default the blocking physics rays hit all layers.
    /// </summary>
    public LayerMask blockingMask = -1;

    protected HRGraphicRaycast()
    { }

    private const int NO_EVENT_MASK_SET = -1;

    public override Camera eventCamera
    {
        get
        {
            // Re-read on every access from the current controller's first UI camera.
            return PlayerManager.Instance.GetCurrentController().uiCamera[0];
        }
    }

    [NonSerialized]
    private Canvas targetCanvas;
    private Canvas canvas
    {
        get
        {
            if (targetCanvas != null)
            {
                return targetCanvas;
            }

            // Cached after the first lookup. Without a Canvas on this object, Raycast returns at
            // once.
            targetCanvas = GetComponent<Canvas>();
            return targetCanvas;
        }
    }

    [NonSerialized]
    private readonly List<Graphic> raycastResults = new List<Graphic>();

    Ray lastRay;
    private Camera cacheEventCamera = null;



    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if (canvas == null)
            return;

        if (eventCamera == null)
            return;

        // The event's screen position is not used for hit testing; only the screenPosition stored
        // in the results comes from eventData.
        Ray ray = PlayerManager.Instance.GetRay();

        float hitDistance = float.MaxValue;

        if (blockingObjects != BlockingObjects.None)
        {
            float dist = eventCamera.farClipPlane - eventCamera.nearClipPlane;

            if (blockingObjects == BlockingObjects.ThreeD || blockingObjects == BlockingObjects.All)
            {
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, dist, blockingMask))
                {
                    hitDistance = hit.distance;
                }
            }

            if (blockingObjects == BlockingObjects.TwoD || blockingObjects == BlockingObjects.All)
            {
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, dist, blockingMask);

                if (hit.collider != null)
                {
                    // fraction is the portion of dist travelled. When both modes run and both hit,
                    // the 2D distance overwrites the 3D one.
                    hitDistance = hit.fraction * dist;
                }
            }
        }

        raycastResults.Clear();
        Ray finalRay;
        Raycast(canvas, ray, eventCamera, eventCamera.farClipPlane, raycastResults, out finalRay);
        for (var index = 0; index < raycastResults.Count; index++)
        {
            var go = raycastResults[index].gameObject;
            bool appendGraphic = true;

            if (ignoreReversedGraphics)
            {
                var cameraFoward = eventCamera.transform.rotation * Vector3.forward;
                var dir = go.transform.rotation * Vector3.forward;
                // A positive dot product means the graphic faces the same way as the camera;
                // graphics turned away are dropped.
                appendGraphic = Vector3.Dot(cameraFoward, dir) > 0;
            }

            // Ignore points behind us (can happen with a canvas pointer)
            if (appendGraphic)
            {
                float distance = 0;

                // Distance along finalRay to the graphic's plane is dot(n, p - o) / dot(n, d). For
                // a graphic 5 units straight ahead and facing along the ray, this gives 5 / 1 = 5.
                Transform trans = go.transform;
                Vector3 transForward = trans.forward;
                // http://geomalgorithms.com/a06-_intersect-2.html
                distance = (Vector3.Dot(transForward, trans.position - finalRay.origin) / Vector3.Dot(transForward, finalRay.direction));

                // Check to see if the go is behind the camera.
                if (distance < 0)
                    continue;

                // Graphics at or beyond the blocking physics hit are skipped.
                if (distance >= hitDistance)
                    continue;

                // index continues from the list's current count. Depth and the canvas sorting
                // values let the event system rank the hits.
                var castResult = new RaycastResult
                {
                    gameObject = go,
                    module = this,
                    distance = distance,
                    worldPosition = finalRay.origin + finalRay.direction * distance,
                    screenPosition = eventData.position,
                    index = resultAppendList.Count,
                    depth = raycastResults[index].depth,
                    sortingLayer = canvas.sortingLayerID,
                    sortingOrder = canvas.sortingOrder
                };
                resultAppendList.Add(castResult);
            }
        }
    }
    /// <summary>
    /// Static scratch buffer shared by all instances; it is cleared at the end of each call so
    /// nothing carries over to the next one.
    /// </summary>
    private static readonly List<Graphic> sortedGraphics = new List<Graphic>();
    private static void Raycast(Canvas canvas, Ray ray, Camera eventCamera, float maxPointerDistance, List<Graphic> results, out Ray finalRay)
    {
        //先获取world空间射线上最大距离处的点，再转为屏幕座标
        //1为：原点，2为：1的向量，3为：从2的朝向射出的射线方向,则：ray为起始点1，ray方向3
        //▲▲▲▲▲▲▲ 本方法核心 ▲▲▲▲▲▲▲

        Vector3 tempScreenPoint = eventCamera.WorldToScreenPoint(ray.GetPoint(maxPointerDistance));
        // finalRay runs from the camera through the projected point, and the distances above are
        // measured along it.
        finalRay = eventCamera.ScreenPointToRay(tempScreenPoint);

        var foundGraphics = GraphicRegistry.GetGraphicsForCanvas(canvas);
        for (int i = 0; i < foundGraphics.Count; ++i)
        {
            Graphic graphic = foundGraphics[i];

            // -1 means it hasn't been processed by the canvas, which means it isn't actually drawn
            if (graphic.depth == -1 || !graphic.raycastTarget)
            {
                continue;
            }

            if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, tempScreenPoint, eventCamera))
            {
                continue;
            }

            if (graphic.Raycast(tempScreenPoint, eventCamera))
            {
                sortedGraphics.Add(graphic);
            }
        }

        // Highest depth comes first, so the topmost drawn graphic leads the results.
        sortedGraphics.Sort((g1, g2) => g2.depth.CompareTo(g1.depth));

        for (int i = 0; i < sortedGraphics.Count; i++)
            results.Add(sortedGraphics[i]);

        sortedGraphics.Clear();
    }
}
