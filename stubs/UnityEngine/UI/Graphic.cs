// Part of the engine stand-in: stands in for UnityEngine.UI Graphic, MaskableGraphic, GraphicRegistry, Image and Text (no drawing; draw order and hit tests only).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return RectTransform.Of(gameObject); } }

        // The nearest enabled Canvas on this object or above it.
        public Canvas canvas
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        // Draw order within its canvas (children draw after their parents and earlier siblings);
        // -1 when it is not drawn (inactive, disabled or outside an enabled canvas).
        public int depth
        {
            get
            {
                var c = canvas;
                return c == null ? -1 : GraphicRegistry.GetGraphicsForCanvas(c).IndexOf(this);
            }
        }

        // Whether a raycast at this point may hit it: every enabled CanvasGroup above it (up to
        // one that ignores its parents) must block raycasts.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public static class GraphicRegistry
    {
        // The enabled graphics drawn by this canvas in draw order; a nested enabled canvas draws its own.
        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
        {
            var list = new List<Graphic>();
            if (canvas != null && canvas.isActiveAndEnabled) Collect(canvas.transform, canvas, list);
            return list;
        }

        static void Collect(Transform t, Canvas root, List<Graphic> list)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var c = t.GetComponent<Canvas>();
            if (c != null && c != root && c.enabled) return;
            foreach (var g in t.GetComponents<Graphic>())
                if (g.enabled) list.Add(g);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), root, list);
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
