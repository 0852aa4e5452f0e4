/*
 * After invokeTime seconds, sets this object's camera to match its parent camera's lens, viewport
 * and projection, rendering only layerMask at cameraDepth; the parent must have a Camera by then.
 */
using UnityEngine;

public class CopyCamera : MonoBehaviour {

    public LayerMask layerMask;
    public int cameraDepth;

    // private //
    private Camera m_camera;
    private Camera parent_camera;

    public float invokeTime = 1f;

    void Awake () {
        Invoke("InitCamera", invokeTime);
    }

    void InitCamera()
    {
        // set other camera settings the same as parent.
        m_camera = GetComponent<Camera>();
        parent_camera = transform.parent.GetComponent<Camera>();

        Matrix4x4 parentProjectionMatrix = parent_camera.projectionMatrix;

        // Clearing only depth lets this camera draw its layers over the parent's image.
        m_camera.clearFlags = CameraClearFlags.Depth;
        m_camera.cullingMask = layerMask;
        m_camera.fieldOfView = parent_camera.fieldOfView;
        m_camera.nearClipPlane = parent_camera.nearClipPlane;
        m_camera.farClipPlane = parent_camera.farClipPlane;
        m_camera.rect = parent_camera.rect;
        m_camera.depth = cameraDepth;
        m_camera.projectionMatrix = parentProjectionMatrix;
        m_camera.enabled = true;  // enable camera rendering
    }
}
