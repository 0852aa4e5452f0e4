/*
 * When Vuforia is running, Start replaces every material on this object's renderer with
 * maskMaterial, so the mesh draws only with the mask; when Vuforia is off, the renderer is left
 * untouched.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom behavior, consider inheriting from this class instead.
    /// </summary>
    public class MaskOutBehaviour : MaskOutAbstractBehaviour
    {
        void Start()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                Renderer rend = GetComponent<Renderer>();
                int nbSharedMaterials = rend.materials.Length;

                // Case of 1:
                if (nbSharedMaterials == 1)
                {
                    rend.sharedMaterial = maskMaterial;
                }
                else // Multiple sub-materials:
                {
                    // One slot per sub-material keeps the slot count the same; with three
                    // sub-materials, the array holds maskMaterial three times.
                    Material[] newMatList = new Material[nbSharedMaterials];
                    for (int i = 0; i < nbSharedMaterials; i++)
                    {
                        newMatList[i] = maskMaterial;
                    }

                    rend.sharedMaterials = newMatList;
                }
            }
        }
    }
}
