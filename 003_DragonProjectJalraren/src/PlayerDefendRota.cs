/*
 * Spins the shield 8 degrees per frame around its local Z axis while it is active. The timer grows
 * at half speed, so the shield hides itself and resets its timer and rotation after 10 seconds.
 */
using UnityEngine;

namespace DragonProject_Jalraren
{
    public class PlayerDefendRota : MonoBehaviour
    {
        private float defendTimer = 0;

        private void Update()
        {
            if (gameObject.activeSelf)
            {
                transform.Rotate(new Vector3(0, 0, 8));
                defendTimer += Time.deltaTime * 0.5f;
                if (defendTimer > 5f)
                {
                    gameObject.SetActive(false);
                    gameObject.transform.localRotation = Quaternion.identity;
                    defendTimer = 0;
                }
            }
        }
    }
}
