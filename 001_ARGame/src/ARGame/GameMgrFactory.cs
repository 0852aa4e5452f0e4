/*
 * Creates the game manager for the active scene. In the AirPlaneGame scene it adds
 * ARGun.AirPlaneGameManager to a new game object of that name; any other scene gets no manager.
 */
using UnityEngine;

namespace ARGame
{

    public class GameMgrFactory : MonoBehaviour
    {
        public static void CreatGameManager()
        {
            switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
            {
                case "AirPlaneGame":
                    new GameObject("AirPlaneGame").AddComponent<ARGun.AirPlaneGameManager>();
                    break;
            }
        }
    }
}
