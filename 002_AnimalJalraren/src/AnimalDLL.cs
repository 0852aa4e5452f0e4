/*
 * Defines an empty MonoBehaviour whose Start runs and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animal_Jalraren
{
   public class AnimalDLL : MonoBehaviour
   {

       private void Start()
       {
       }

    }
}
