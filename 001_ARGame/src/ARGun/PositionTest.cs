/*
 * Orbits this object around the main camera about world up, 0.3 degrees per frame.
 */
using UnityEngine;

namespace ARGun
{
    public class PositionTest : MonoBehaviour
    {
        private void Update()
        {
            transform.RotateAround(Camera.main.transform.position, Vector3.up, 0.3f);
        }
    }
}
