/*
 * Abstract game manager for a scene, reached as one shared instance through
 * MonoSingleTon<GameManager>. Subclasses supply the start, game-over, initialisation and
 * return-to-start steps.
 */
namespace ARGame
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public abstract class GameManager : MonoSingleTon<GameManager>
    {

        public abstract void StartGame();
        public abstract void GameOver();
        public abstract void InitGame();
        public abstract void InitGameProperty();
        public abstract void ReturnToStart();

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void PassOrWinTheGame()
        {

        }


    }
}
