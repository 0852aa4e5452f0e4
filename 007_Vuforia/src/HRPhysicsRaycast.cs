/*
 * Supplies a physics raycaster for Unity's event system. It does not cast from the pointer's
 * screen position; it casts the player's gaze ray from PlayerManager against 3D colliders. Hits
 * are limited to layers that both the attached camera renders and the event mask allows, then
 * reported nearest first so the event system can pick the closest object.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class HRPhysicsRaycast : BaseRaycaster
{
    
	protected const int NO_EVENT_MASK_SET = -1;

    [SerializeField]
    protected LayerMask raycasterEventMask = (LayerMask) NO_EVENT_MASK_SET;

    private Camera cacheEventCamera;

    protected HRPhysicsRaycast()
    {
    }

    public override Camera eventCamera
    {
        get
        {
            if(cacheEventCamera == null)
            {
                cacheEventCamera = GetComponent<Camera>();
            }
            return cacheEventCamera;
        }
    }

    /// <summary>
    /// With no camera this also yields -1, but Raycast returns before using it in that case.
    /// </summary>
    public int finalEventMask
    {
        get { return eventCamera != null ? eventCamera.cullingMask & (int)eventMask : NO_EVENT_MASK_SET; }
    }

    public LayerMask eventMask
    {
        get { return raycasterEventMask; }
        set { raycasterEventMask = value; }
    }

    private Ray lastRay;

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        if (eventCamera == null)
            return;

        var ray = PlayerManager.Instance.GetRay();
        // The ray length spans the camera's clip range, e.g. near 0.3 and far 1000 gives 999.7.
        var dist = eventCamera.farClipPlane - eventCamera.nearClipPlane;
        RaycastHit[] hitStore = Physics.RaycastAll(ray, dist, finalEventMask);

        if (hitStore.Length > 1)
            Array.Sort(hitStore, (RaycastHit r1, RaycastHit r2) => r1.distance.CompareTo(r2.distance));
           
        if (hitStore.Length != 0)
        {
            for (int i = 0, imax = hitStore.Length; i < imax; ++i)
            {
                var result = new RaycastResult
                {
                    gameObject = hitStore[i].collider.gameObject,
                    module = this,
                    distance = hitStore[i].distance,
                    worldPosition = hitStore[i].point,
                    worldNormal = hitStore[i].normal,
                    screenPosition = eventData.position,
                    index = resultAppendList.Count,
                    sortingLayer = 0,
                    sortingOrder = 0
                };
                resultAppendList.Add(result);

            }

        }

    }


}
