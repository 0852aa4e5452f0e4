/*
 * Flies the object straight along its forward axis each physics step; speed 25 at a 0.02 s step
 * moves it 0.5 units.
 */
using UnityEngine;

namespace ARGun
{
    public class Move : MonoBehaviour
    {
        public float speed = 25f;

        private GameObject airPlane;
        private GameObject ThisPlane;
        private Vector3 flydirection;

        void FixedUpdate()
        {
            transform.Translate(transform.forward*Time.fixedDeltaTime*speed, Space.World);
        }
    }
}
