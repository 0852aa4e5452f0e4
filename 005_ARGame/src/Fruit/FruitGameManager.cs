/*
 * Runs one game of fruit throwing. StartGame records the mode, resets the shared SysDefine values
 * through InitGameProperty, then starts a coroutine that keeps calling EmitNextRound until the
 * mode's counter (HP or time) reaches zero. Each round refills FruitsManager's throw points and
 * asks it for a batch of fruit: 4 in HP mode and 8 to 11 in time mode. GameOver ends play by
 * clearing IsPlayingGame and choosing a panel by score. ReturnToStart also clears IsPlayingGame,
 * stops this component's and TimeManager's coroutines and hides FruitsManager's children.
 */
using System.Collections;
using ARGame;
using HRKit.Player;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fruit
{
    /// <summary>
    /// 砸水果游戏流程管理脚本
    /// </summary>
    public class FruitGameManager : GameManager
    {
        public static EmitTheFruits _EmitTheFruits;

        public override void StartGame()
        {
        }

        public override void InitGame()
        {
        }

        #region 游戏流程
        public override void StartGame(GameMode mode)
        {
            // Must be set before InitGameProperty, which reads CurrentGameMode to choose between
            // the HP and the time display.
            SysDefine.CurrentGameMode = mode;
            Camera.main.transform.GetChild(0).gameObject.SetActive(true);
            // Runs before the emit coroutine is started, so its CloseAllCoroutine stops only
            // coroutines left from an earlier game, not the new one; it also sets IsPlayingGame,
            // which the coroutine checks on entry.
            InitGameProperty();
            var gameMode = SysDefine.CurrentGameMode;
            if (gameMode == GameMode.HPMode)
            {
                StartHpMode();
            }
            else if (gameMode == GameMode.TimeMode)
            {
                StartTimeMode();
            }
            PlayerUtils.SettingPanelVisible(false);
            UIManager.GetInstance().ShowUIForm("GamePanel");
            UIManager.GetInstance().SetGameViewValue(true);
        }

        //重置血量、时间、分数等游戏属性
        public override void InitGameProperty()
        {
            SysDefine.CurrentHp = 5;
            SysDefine.CurrentTime = 59;
            SysDefine.CurrentScore = 0;
            // Stops the previous game's emit loop and the TimeManager countdown before the values
            // are reused.
            CloseAllCoroutine();
            FruitsManager._Instance.InitPools();
            if (SysDefine.CurrentGameMode == GameMode.HPMode)
            {
                UIManager.GetInstance().SetHpTrue();
            }
            else if (SysDefine.CurrentGameMode == GameMode.TimeMode)
            {
                UIManager.GetInstance().SetTimeTrue();
            }
            FruitsManager._Instance.InitPoint();
            // FruitsManager has to be active before CreatObject runs, because Unity cannot start a
            // coroutine on an inactive GameObject.
            SetFruitManager(true);
            SysDefine.IsPlayingGame = true;
            SysDefine.IsPlayingGamePause = false;
        }

        public override void ReturnToStart()
        {
            Camera.main.transform.GetChild(0).gameObject.SetActive(false);
            SysDefine.IsPlayingGame = false;
            UIManager.GetInstance().ShowUIForm("StartPanel");
            CloseAllCoroutine();
            FruitsManager._Instance.InitPools();
            SetFruitManager(false);
            PlayerUtils.SettingPanelVisible(true);
            SysDefine.IsPlayingGamePause = false;
            UIManager.GetInstance().SetGameViewValue(false);
        }

        //分数不足2000则失败，否则胜利
        public override void GameOver()
        {
            SysDefine.IsPlayingGame = false;
            PlayerUtils.SettingPanelVisible(true);
            // The threshold is strict: a score of 1999 shows LosePanel, while 2000 shows WinPanel.
            if (SysDefine.CurrentScore < 2000)
            {
                UIManager.GetInstance().ShowUIForm("LosePanel");
            }
            else
            {
                UIManager.GetInstance().ShowUIForm("WinPanel");
            }
            UIManager.GetInstance().SetGameViewValue(false);
        }
        #endregion

        #region 抛出水果的逻辑
        //血量模式
        private void StartHpMode()
        {
            StartCoroutine(HpModeEmitCoro());
        }

        //计时模式
        private void StartTimeMode()
        {
            TimeManager.GetInstance().CountTime();
            StartCoroutine(TimeModeEmitCoro());
        }

        //数量为4时抛出4个，否则随机抛出8到11个
        private void EmitFruits(int fruitCount)
        {
            int number;
            if (fruitCount == 4)
            {
                number = 4;
            }
            else
            {
                // The integer overload excludes the upper bound, so this gives 8 to 11; time mode
                // passes 8 and always lands here, while HP mode passes 4.
                number = Random.Range(8, 12);
            }
            FruitsManager._Instance.CreatObject(number);
        }

        //时间未用完时，每隔一段时间抛出一轮
        private IEnumerator TimeModeEmitCoro()
        {
            // IsPlayingGame is checked only once, on entry; after that the loop ends only when
            // CurrentTime is 0 or below, or when CloseAllCoroutine stops it.
            if (!SysDefine.IsPlayingGame) yield break;
            while (SysDefine.CurrentTime > 0)
            {
                EmitNextRound(8);
                yield return new WaitForSeconds(SysDefine.EmitWaitTime);
            }
        }

        //血量未用完时，每隔一段时间抛出一轮
        private IEnumerator HpModeEmitCoro()
        {
            if (!SysDefine.IsPlayingGame) yield break;
            // The condition is read again after each wait, so HP reaching 0 during a wait prevents
            // the next round; fruit already being thrown by FruitsManager's own coroutine is not
            // stopped here.
            while (SysDefine.CurrentHp > 0)
            {
                EmitNextRound(4);
                yield return new WaitForSeconds(SysDefine.EmitWaitTime);
            }
        }

        //每一轮重新获取投掷点后再抛出
        private void EmitNextRound(int fruitCount = 8)
        {
            // The point list is rebuilt because the previous batch removed every point it used.
            FruitsManager._Instance.InitPoint();
            EmitFruits(fruitCount);
        }
        #endregion

        public void CloseAllCoroutine()
        {
            StopAllCoroutines();
            // Also stops TimeManager's countdown, which StartTimeMode started.
            TimeManager.GetInstance().StopAllCoroutines();
        }

        public void SetFruitManager(bool isActive)
        {
            FruitsManager._Instance.gameObject.SetActive(isActive);
        }

        public delegate void EmitTheFruits();
    }
}
