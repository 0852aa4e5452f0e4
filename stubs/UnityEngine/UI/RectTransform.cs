// Part of the engine stand-in: stands in for UnityEngine RectTransform and RectTransformUtility (rect from anchors, pivot and size in the parent's rect; hit tests at screen points).
using System.Collections.Generic;

namespace UnityEngine
{
    // anchoredPosition is read from localPosition, so moving the Transform moves it too; changing a
    // rect keeps the anchoredPosition of this object and of every RectTransform below it, as Unity does.
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        RectTransform() { }

        internal static RectTransform Of(GameObject go) { return go.transform as RectTransform ?? go.AddComponent<RectTransform>(); }

        Rect ParentRect { get { var p = parent as RectTransform; return p == null ? new Rect() : p.rect; } }

        // Where the pivot sits in the parent when anchoredPosition is zero: between the anchors, by the pivot.
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                return new Vector2(pr.xMin + pr.width * Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                                   pr.yMin + pr.height * Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                var size = new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { var r = AnchorReference; return new Vector2(localPosition.x - r.x, localPosition.y - r.y); }
            set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { localPosition = new Vector3(localPosition.x, localPosition.y, value.z); anchoredPosition = value; }
        }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { if (value != m_AnchorMin) Edit(() => m_AnchorMin = value); } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { if (value != m_AnchorMax) Edit(() => m_AnchorMax = value); } }
        public Vector2 pivot { get { return m_Pivot; } set { if (value != m_Pivot) Edit(() => m_Pivot = value); } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { if (value != m_SizeDelta) Edit(() => m_SizeDelta = value); } }

        void Edit(System.Action change)
        {
            var saved = new List<KeyValuePair<RectTransform, Vector2>>();
            Save(this, saved);
            change();
            foreach (var s in saved) s.Key.anchoredPosition = s.Value;
        }

        static void Save(RectTransform rt, List<KeyValuePair<RectTransform, Vector2>> saved)
        {
            saved.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
            for (int i = 0; i < rt.childCount; i++)
                if (rt.GetChild(i) is RectTransform k) Save(k, saved);
        }
    }

    public static class RectTransformUtility
    {
        // The point on the rect's plane under a screen point: straight along +z in screen pixels
        // without a camera, else along the camera's ray (false when the plane is behind or edge-on).
        static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var ray = cam == null ? new Ray(screenPoint, Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var n = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, n);
            float t = Mathf.Approximately(denom, 0f) ? -1f : Vector3.Dot(rect.position - ray.origin, n) / denom;
            worldPoint = ray.GetPoint(t);
            return !Mathf.Approximately(denom, 0f) && (cam == null || t >= 0f);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 w;
            return rect != null && ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out w) && rect.rect.Contains(rect.InverseTransformPoint(w));
        }
    }
}
