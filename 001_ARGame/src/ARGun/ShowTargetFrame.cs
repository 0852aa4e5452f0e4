/*
 * Shows a target frame on whichever airplane the main camera points at. Awake loads the frame
 * prefab and keeps one hidden instance. Each Update raycasts along the camera's forward axis, and
 * on a hit whose collider name contains "AirPlane" it shows the frame, parents it to that collider
 * and turns it toward the camera.
 */
using UnityEngine;
using HRKit.Player;
using System;

namespace ARGun
{
    /// <summary>
    /// 显示目标框
    /// </summary>
    public class ShowTargetFrame:MonoBehaviour
    {
        RaycastHit hit;
        GameObject go;
        private void Awake()
        {
            PlayerUtils.LoadPrefab("AirPlaneGame/TargetFrame", (p) =>
            {
                go = Instantiate(p) as GameObject;
                go.SetActive(false);
            });
        }

        private void Update()
        {
            Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
            if (Physics.Raycast(ray, out hit))
            {
                bool isPlane = hit.collider.name.Contains("AirPlane");
                if (isPlane)
                {
                    go.SetActive(true);
                    go.transform.SetParent(hit.collider.transform);
                    // The frame sits one unit from the collider's centre toward the camera, so a
                    // plane 5 units away gets its frame 4 units from the camera.
                    Vector3 towardsCamera = (Camera.main.transform.position - hit.collider.transform.position).normalized;
                    go.transform.position = hit.collider.transform.position + towardsCamera;
                    go.transform.LookAt(Camera.main.transform);
                }
                else
                {
                    // Any other hit hides the frame, even though it stays parented to the last
                    // airplane.
                    go.SetActive(false);
                }
            }
            else
            {
                if (go.activeInHierarchy)
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
