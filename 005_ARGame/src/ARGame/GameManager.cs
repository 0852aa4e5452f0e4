/*
 * Abstract singleton base for per-game managers: each game must implement the lifecycle steps
 * (initialise, initialise properties, start, game over, return to start), while stopping the
 * "Count" coroutine, starting with a mode and winning have overridable defaults.
 */
using UnityEngine;

namespace ARGame
{
  /// <summary>
  /// This is a class to manage a game ...
  /// </summary>
  public abstract class GameManager : MonoSingleTon<GameManager>
  {
    /// <summary>
    /// Starts the game.
    /// </summary>
    public abstract void StartGame();

    /// <summary>
    /// Games over.
    /// </summary>
    public abstract void GameOver();

    /// <summary>
    /// Games initialize.
    /// </summary>
    public abstract void InitGame();

    /// <summary>
    /// Games property initialize.
    /// </summary>
    public abstract void InitGameProperty();

    /// <summary>
    /// Returns to start.
    /// </summary>
    public abstract void ReturnToStart();

    /// <summary>
    /// Stops the "Count" coroutine.
    /// </summary>
    public virtual void StopCurrentIEnumerator()
    {
 
      // Stopping by name only halts coroutines that this same component started with the string
      // "Count".
      StopCoroutine("Count");
     
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    /// <param name="mode">Mode.</param>
    public virtual void StartGame(GameMode mode)
    {
       // Only logs a message; the mode is ignored unless a subclass overrides this.
       print("这是一个父方法");
    }
    /// <summary>
    /// Pass or win the game.
    /// </summary>
    public virtual void PassOrWinTheGame()
    {

    }
  }
}
