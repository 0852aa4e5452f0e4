/*
 * Empty MonoBehaviour whose Start method does nothing.
 */
using UnityEngine;

namespace FishGame
{
    public class StartGame : MonoBehaviour
    {

        void Start()
        {
        }

    }
}
