/*
 * Creates a game manager chosen by the active scene's name; only the scene "FruitGame" gets one.
 */
using UnityEngine;
using Fruit;
namespace ARGame {
  public class GameMgrFactory : MonoBehaviour
  {
    public static void CreatGameManager()
    {
      switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
      {
        case "FruitGame":
          new GameObject ("FruitGame").AddComponent<FruitGameManager> ();
          break;
        // Other scenes create nothing.
        default:
          break;
      }
    }
  }
}
