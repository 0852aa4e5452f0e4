/*
 * When Vuforia is enabled, Awake destroys this object's MeshRenderer and MeshFilter, so its mesh
 * is neither drawn nor kept while the app runs with Vuforia.
 */
using UnityEngine;

namespace Vuforia
{
    public class TurnOffBehaviour : TurnOffAbstractBehaviour
    {
        void Awake()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
                Destroy(meshRenderer);
                MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
                Destroy(meshFilter);
            }
        }
    }
}
