/*
 * Declares the abstract contract for the game controller: a concrete subclass must supply
 * starting, ending, fishing-ground setup and returning to the start screen.
 */
using UnityEngine;
namespace ARGame
{
    public abstract class GameManager : MonoSingleTon<GameManager>
    {
        /// <summary>
        /// 开始游戏
        /// </summary>
        public abstract void StartGame();
        /// <summary>
        /// 游戏结束
        /// </summary>
        public abstract void GameOver();
        /// <summary>
        /// 初始化游戏数值（渔场）
        /// </summary>
        public abstract void InitGameProperty();
        /// <summary>
        /// 返回首页
        /// </summary>
        public abstract void ReturnToStart();
    }

}
