/*
 * Counts SysDefine.CurrentTime down once per second on a singleton created on demand, refreshing
 * the UI time after each tick. Reaching zero ends the game through GameManager; clearing
 * IsPlayingGame stops counting without ending it.
 */
using UnityEngine;
using System.Collections;

namespace ARGame
{
    //不做集中管理 这边所用的时间 是总的时间 与部分娱乐无关
    public class TimeManager : MonoBehaviour
    {
        private static TimeManager instance;
        private Transform showTimeImage;//3 2 1 动画的总容器
        public static TimeManager GetInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("TimeManager").AddComponent<TimeManager>();
            }
            return instance;
        }



        void Awake()
        {



        }


        /// <summary>
        /// 点击开始游戏--触发计时操作
        /// </summary>
        public void CountTime()
        {
            // Each call starts a further coroutine, so two calls make the clock drop two seconds
            // per real second.
            StartCoroutine(CountDime());

        }
        /// <summary>
        /// 计时
        /// </summary>
        /// <returns></returns>
        IEnumerator CountDime()
        {
            while (SysDefine.CurrentTime > 0)
            {
                // Checked only before each wait, so stopping play mid-second still costs one tick.
                if (!SysDefine.IsPlayingGame)
                {
                    yield break;
                }
                yield return new WaitForSeconds(1);
                SysDefine.CurrentTime--;
                UIManager.GetInstance().ShowTime();//游戏时间的显示
            }
            // A starting time of zero or less skips the loop and ends the game at once.
            SysDefine.CurrentTime = 0;//把游戏时间归零 确保下一个玩家不会有停盘现象
            MonoSingleTon<GameManager>.M_Instance.GameOver();//后面最后结束的时候 再清除时间变量--放到调用方
        }

    }
}
