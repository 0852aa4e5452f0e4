/*
 * Drives the fish game's round lifecycle by setting shared SysDefine flags and values, showing UI
 * panels and firing named actions through MethodDistribution that other components, such as the
 * fish spawner, bind to. StartGame resets data through InitGameProperty before asking for fish,
 * GameOver stops play and clears fish, and ReturnToStart returns to the start panel with music.
 */
using ARGame;
using HRKit.Player;
using UnityEngine;
using UnityEngine.UI;

namespace FishGame
{
    /// <summary>
    /// 鱼类游戏项目，游戏主逻辑
    /// </summary>
    public class FishGameManager : GameManager
    {
        /// <summary>
        /// 开始游戏时，逻辑管理
        /// </summary>
        public override void StartGame()
        {
            // IsPlayingGame must be true before the spawn request below, since the spawning
            // coroutine checks it before each round and stops once it is false.
            SysDefine.IsPlayingGame = true;
            SysDefine.ShootSwitch = true;

            InitGameProperty();
            // Runs after InitGameProperty so the reset count is used; fish come in rounds of
            // three, so 30 fish gives 10 rounds, and 31 also gives 10 rounds (30 fish) by integer
            // division.
            MethodCenter.MethodDistribution.UseActionMethod("生成鱼", SysDefine.CurrentFishNumber / 3);
            UIManager.GetInstance().TurnBackGroundMusicOnOrOff(false);
            MethodCenter.MethodDistribution.UseActionMethod("播放气泡");
            MethodCenter.MethodDistribution.UseActionMethod("播放鲸鱼");

            PlayerUtils.SettingPanelVisible(false);
            UIManager.GetInstance().SetScoreViewValue(true);
            UIManager.GetInstance().ShowUIForm(SysDefine.SYS_GamePanel);
        }

        /// <summary>
        /// 游戏失败时进行逻辑管理
        /// </summary>
        public override void GameOver()
        {
            // Clearing IsPlayingGame also halts any running spawn coroutine before its next round.
            SysDefine.IsPlayingGame = false;
            SysDefine.ShootSwitch = false;
            MethodCenter.MethodDistribution.UseActionMethod("清理鱼");
            UIManager.GetInstance().ShowUIForm(SysDefine.SYS_LosePanel);
            PlayerUtils.SettingPanelVisible(true);
            UIManager.GetInstance().SetScoreViewValue(false);
        }

        /// <summary>
        /// 返回主页面，逻辑管理
        /// </summary>
        public override void ReturnToStart()
        {
            // Unlike GameOver, ShootSwitch is left as it is and no fish are cleared here.
            SysDefine.IsPlayingGame = false;
            UIManager.GetInstance().ShowUIForm(SysDefine.SYS_StartPanel);
            UIManager.GetInstance().TurnBackGroundMusicOnOrOff(true);
            PlayerUtils.SettingPanelVisible(true);
            UIManager.GetInstance().SetScoreViewValue(false);
        }

        /// <summary>
        /// 在开始游戏时，初始化游戏数据
        /// </summary>
        public override void InitGameProperty()
        {
            MethodCenter.MethodDistribution.UseActionMethod("清理鱼");
            SysDefine.CurrentScore = 1000;
            SysDefine.CurrentFishNumber = SysDefine.FishNumber;
            MethodCenter.MethodDistribution.UseActionMethod("更新分数");
        }
    }
}
