/*
 * An empty MonoBehaviour whose Start method does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DragonProject_Jalraren
{
    public class DragonDLL : MonoBehaviour
    {
        private void Start()
        {
        }
    }
}
