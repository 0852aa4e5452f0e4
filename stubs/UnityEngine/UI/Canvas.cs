// Part of the engine stand-in: stands in for UnityEngine Canvas, CanvasGroup and RenderMode (a root overlay or camera canvas drives its own RectTransform as Unity does).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public int sortingOrder;
        public int sortingLayerID;

        // Screen-space canvases are laid out each frame after LateUpdate, as before rendering in Unity.
        static Canvas() { Engine.LateFrame += () => { foreach (var c in FindObjectsOfType<Canvas>()) c.Drive(); }; }

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; Drive(); } }

        public bool isRootCanvas
        {
            get
            {
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled) return false;
                }
                return true;
            }
        }

        // A root ScreenSpaceOverlay canvas (or a ScreenSpaceCamera one without a camera) covers the
        // screen in pixels: world position = screen pixel. A ScreenSpaceCamera canvas faces its
        // camera at planeDistance, scaled so that the screen fills the view there.
        internal void Drive()
        {
            if (renderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            var rt = RectTransform.Of(gameObject);
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            var cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null)
            {
                rt.rotation = Quaternion.identity;
                rt.localScale = Vector3.one;
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                return;
            }
            float h = cam.orthographic ? 2f * cam.orthographicSize : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            rt.rotation = cam.transform.rotation;
            rt.localScale = Vector3.one * (h / Screen.height);
            rt.position = cam.transform.position + cam.transform.forward * planeDistance;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}
