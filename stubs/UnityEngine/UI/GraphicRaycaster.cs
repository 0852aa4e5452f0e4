// Part of the engine stand-in: stands in for UnityEngine.UI.GraphicRaycaster (hit-tests the graphics of its canvas at the pointer's screen point).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public bool ignoreReversedGraphics = true;

        protected GraphicRaycaster() { }

        Canvas canvas { get { return GetComponent<Canvas>(); } }

        bool Overlay { get { var c = canvas; return c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null); } }

        // No camera for an overlay canvas; the canvas camera (or the main camera) otherwise.
        public override Camera eventCamera
        {
            get
            {
                var c = canvas;
                if (c == null || Overlay) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override int sortOrderPriority { get { return canvas != null && Overlay ? canvas.sortingOrder : base.sortOrderPriority; } }

        // The canvas's raycast-target graphics whose rect holds the point (in screen pixels for an
        // overlay canvas, else through the event camera onto the graphic's plane), topmost first;
        // graphics facing away and, with a camera, behind it are skipped.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var c = canvas;
            if (c == null) return;
            c.Drive();
            var cam = eventCamera;
            Vector2 pos = eventData.position;
            Vector3 vp = cam != null ? cam.ScreenToViewportPoint(pos) : new Vector3(pos.x / Screen.width, pos.y / Screen.height);
            if (vp.x < 0 || vp.y < 0 || vp.x > 1 || vp.y > 1) return;
            var ray = cam != null ? cam.ScreenPointToRay(pos) : new Ray();
            var forward = cam == null ? Vector3.forward : cam.transform.forward;

            var graphics = GraphicRegistry.GetGraphicsForCanvas(c);
            for (int depth = graphics.Count - 1; depth >= 0; depth--)
            {
                var g = graphics[depth];
                if (!g.raycastTarget || !RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, pos, cam) || !g.Raycast(pos, cam)) continue;
                var t = g.transform;
                if (ignoreReversedGraphics && Vector3.Dot(forward, t.forward) <= 0) continue;
                float distance = 0f;
                if (cam != null)
                {
                    distance = Vector3.Dot(t.forward, t.position - ray.origin) / Vector3.Dot(t.forward, ray.direction);
                    if (distance < 0) continue;
                }
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    distance = distance,
                    worldPosition = ray.origin + ray.direction * distance,
                    screenPosition = pos,
                    index = resultAppendList.Count,
                    depth = depth,
                    sortingLayer = c.sortingLayerID,
                    sortingOrder = c.sortingOrder
                });
            }
        }
    }
}
