/*
 * The player's red beam, on Laser_Beam_Red_Player. While it is active it casts forward from its
 * transform, and each frame the cast rests on the dragon it adds EmpiricalValue to the energy bar.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class F3DBeam : MonoBehaviour
    {
        //经验值
        public float EmpiricalValue = 0.01f;

        private void Update()
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, transform.forward, out hit) && hit.collider.gameObject.name == "dragon_skin_EXCEPT")
            {
                UIManager.Instance.PlayerEnergyChange(EmpiricalValue);
            }
        }
    }
}
