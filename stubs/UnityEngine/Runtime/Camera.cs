// Part of the engine stand-in: UnityEngine.Camera (Unity's projection: vertical field of view, pixel rect on the 1920x1080 screen) and CameraClearFlags.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        Matrix4x4? customProjection;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        // The first in render order (by depth, as Unity keeps its cameras), so a scene's Main Camera (depth -1) leads.
        public static Camera main => Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.CompareTag("MainCamera")).OrderBy(c => c.depth).FirstOrDefault();

        Vector2 TargetSize => targetTexture != null ? new Vector2(targetTexture.width, targetTexture.height) : new Vector2(Screen.width, Screen.height);
        public Rect pixelRect
        {
            get { var s = TargetSize; var r = rect; return new Rect(r.x * s.x, r.y * s.y, r.width * s.x, r.height * s.y); }
            set { var s = TargetSize; rect = new Rect(value.x / s.x, value.y / s.y, value.width / s.x, value.height / s.y); }
        }
        public float aspect => pixelRect.width / pixelRect.height;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection.HasValue) return customProjection.Value;
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
            // Once set, the projection is never rebuilt from fieldOfView, aspect, orthographic or
            // the clip planes again, as in Unity, but this stub has no ResetProjectionMatrix to
            // undo it.
            set => customProjection = value;
        }

        // View space looks down -Z, as in OpenGL; the camera's scale is ignored.
        public Matrix4x4 worldToCameraMatrix
        {
            // The matrix always follows the transform here, unlike Unity, where
            // worldToCameraMatrix can also be set and then holds until ResetWorldToCameraMatrix.
            get
            {
                var flip = Matrix4x4.identity; flip.m22 = -1f;
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        // Nothing is drawn: a render into targetTexture leaves it as it was.
        public void Render() { }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
            float w = c.w == 0f ? 1e-7f : c.w;
            return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
        }

        // The points of the near and far planes under a viewport point, in view space.
        void Unproject(Vector3 viewport, out Vector3 nearPoint, out Vector3 farPoint)
        {
            Matrix4x4 inv = projectionMatrix.inverse;
            float x = viewport.x * 2f - 1f, y = viewport.y * 2f - 1f;
            nearPoint = inv.MultiplyPoint(new Vector3(x, y, -1f));
            farPoint = inv.MultiplyPoint(new Vector3(x, y, 1f));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Unproject(position, out var n, out var f);
            float t = Mathf.Approximately(f.z, n.z) ? 0f : (-position.z - n.z) / (f.z - n.z);
            return worldToCameraMatrix.inverse.MultiplyPoint3x4(n + (f - n) * t);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Unproject(position, out var n, out var f);
            Matrix4x4 toWorld = worldToCameraMatrix.inverse;
            Vector3 origin = toWorld.MultiplyPoint3x4(n);
            return new Ray(origin, toWorld.MultiplyPoint3x4(f) - origin);
        }

        Vector3 ScreenToViewport(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewport(position));
        public Vector3 ScreenToViewportPoint(Vector3 position) => ScreenToViewport(position);
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewport(position));
    }
}
