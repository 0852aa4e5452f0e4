/*
 * When Vuforia is enabled, Awake destroys this object's MeshRenderer and, if a child named Text
 * exists, that child's whole game object; otherwise the object is left unchanged.
 */
using UnityEngine;

namespace Vuforia
{
    public class TurnOffWordBehaviour : MonoBehaviour
    {
        void Awake()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
                Destroy(meshRenderer);

                Transform text = transform.FindChild("Text");
                if (text != null)
                    Destroy(text.gameObject);
            }
        }
    }
}
