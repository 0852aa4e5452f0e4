/*
 * Runs the plane game's level cycle through shared SysDefine state. StartGame shows the game UI,
 * calls InitGameProperty to set the score baseline, plane count and produce time, then starts a
 * coroutine that spawns planes through ModelManager after two seconds. GameOver, triggered from
 * DamageCount, clears planes, stops play and picks the lose, win or pass panel from HP, remaining
 * plane count and level. ReturnToStart restores HP and sets the level back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HRKit;
using HRKit.Player;
using ARGame;

namespace ARGun
{
    public class AirPlaneGameManager : GameManager
    {
        public override void InitGame()
        {
            Debug.LogError("无效的方法，请检查！");
        }

        void AdjRotateSpeed()
        {
            // Rotate speed rises by 0.2 per level from 0.6, so level 1 gives 0.6 and level 5 gives
            // 1.4.
            SysDefine.Air_Current_RotateSpeed = SysDefine.Air_Start_RotateSpeed + (SysDefine.CurrentGameLevel - 1) * 0.2f;
        }

        /// <summary>
        /// Both values grow linearly with level p: level 1 gives produce time 10 and 20 planes,
        /// level 3 gives 20 and 40, level 10 gives 55 and 110.
        /// </summary>
        void CreatAirPlaneInCurrentLevel(int p)
        {
            SysDefine.AirPlane_ProduceTime = (p - 1) * 5 + 10;
            SysDefine.Air_CurrentAirPlane_Count = (p - 1) * 10 + 20;
        }

        /// <summary>
        /// Passes the produce time, not the plane count, to CreatModelAndSetPoint.
        /// </summary>
        IEnumerator AirPlaneProduce(int times)
        {
            yield return new WaitForSeconds(2);
            ModelManager.Instance.CreatModelAndSetPoint(times);
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        public override void StartGame()
        {
            print("进入游戏");
            // HP is reset only on level 1, so damage taken carries over into later levels.
            if (SysDefine.CurrentGameLevel == 1)
            {
                SysDefine.Air_CurrentPlayer_Hp = SysDefine.Air_Player_Hp;
                UIManager.GetInstance().SetPlayerHpInUI();
            }
            UIManager.GetInstance().SwithBackGroundMusic(false);
            UIManager.GetInstance().ShowUIForm("GamePanel");
            UIManager.GetInstance().SetGameViewValue(true);

            // This must run before the coroutine below, because it sets the AirPlane_ProduceTime
            // that the coroutine reads.
            InitGameProperty();
            SysDefine.IsPlayingGame = true;

            UIManager.GetInstance().StopMusic();
            // This runs after InitGameProperty, so StartSoreInCurrentLevel keeps the score carried
            // into this level while CurrentScore restarts at 0.
            SysDefine.CurrentScore = 0;

            if (SysDefine.AirPlaneGameFirstGame)
            {
                SysDefine.AirPlaneGameFirstGame = false;
            }
            StartCoroutine(AirPlaneProduce(SysDefine.AirPlane_ProduceTime));

            PlayerUtils.SettingPanelVisible(false);
        }

        //返回开始界面
        public override void ReturnToStart()
        {
            UIManager.GetInstance().ShowUIForm("StartPanel");
            UIManager.GetInstance().SetGameViewValue(false);

            SysDefine.Air_CurrentPlayer_Hp = SysDefine.Air_Player_Hp;
            UIManager.GetInstance().SetPlayerHpInUI();

            // The next StartGame sees level 1 and therefore resets HP and score again.
            SysDefine.CurrentGameLevel = 1;
            PlayerUtils.SettingPanelVisible(true);
        }

        public override void InitGameProperty()
        {
            // On level 1 the score baseline is zero. Later levels record the score the player
            // brings in.
            if (SysDefine.CurrentGameLevel == 1)
            {
                SysDefine.CurrentScore = 0;
                SysDefine.StartSoreInCurrentLevel = 0;
            }
            else
            {
                SysDefine.StartSoreInCurrentLevel = SysDefine.CurrentScore;
            }
            // Leftover planes from the previous level are cleared only from level 2 upward.
            if (SysDefine.CurrentGameLevel > 1)
            {
                ModelManager.Instance.ClearAirPlanes();
            }
            CreatAirPlaneInCurrentLevel(SysDefine.CurrentGameLevel);
        }


        /// <summary>
        /// 游戏胜利或者失败
        /// </summary>
        public override void GameOver()
        {
            UIManager.GetInstance().SetGameViewValue(false);
            ModelManager.Instance.ClearAirPlanes();

            //游戏停止
            SysDefine.IsPlayingGame = false;
            //停止音乐
            ModelManager.Instance.CloseAudioSource();

            // HP is checked first, so a hit that both empties HP and removes the last plane counts
            // as a loss.
            bool currentPlayerIsDie = SysDefine.Air_CurrentPlayer_Hp <= 0;
            if (currentPlayerIsDie)
            {
                //游戏输了
                UIManager.GetInstance().ShowUI("LosePanel");
            }
            else
            {
                //飞机都被打完，游戏过关
                bool currentLevelFinish = SysDefine.Air_CurrentAirPlane_Count <= 0;
                if (currentLevelFinish)
                {
                    // The count can go below zero through repeated decrements, so it is clamped
                    // back to 0.
                    SysDefine.Air_CurrentAirPlane_Count = 0;

                    // Only exactly level 10 shows the win panel. Every lower level shows PassPanel
                    // for moving on.
                    bool alreadyFinishAllLevel = SysDefine.CurrentGameLevel == SysDefine.Air_GameLevel;
                    if (alreadyFinishAllLevel)
                    {
                        //所有关卡都完成，游戏胜利
                        UIManager.GetInstance().ShowUI("WinPanel");
                    }
                    else
                    {
                        //进入下一关
                        UIManager.GetInstance().ShowUI("PassPanel");
                    }
                }
            }
            // If HP remains and planes are left, no panel is shown, but play is still stopped
            // here.
            PlayerUtils.SettingPanelVisible(true);
        }

        void SysDefineReset()
        {
            SysDefine.Air_CurrentPlayer_Hp = SysDefine.Air_Player_Hp;
        }
    }
}
