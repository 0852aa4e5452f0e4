/*
 * Holds shared static settings and mutable per-game state for the mini-games: UI panel and scene
 * names, resource paths, plane stats, and the current score, time, level and health. Other scripts
 * read and write these fields directly, so their values persist across panels and scenes for the
 * life of the app unless code resets them.
 */
using UnityEngine;

namespace ARGame
{
    public class SysDefine
    {
        public static int[] Date_Time = {9, 15};

        public static bool IsAudioOpen = true;

        public static bool IsPlayingGame = false;

        public const float GameTimeScale = 1f;

        #region 小游戏状态
        /// <summary>
        /// Behaviour states for a plane, changed through SetFlyState.
        /// </summary>
        public enum FlyState
        {
            Freedom,
            Attack,
            Flee
        }

        /// <summary>
        /// 设置飞机行为
        /// </summary>
        public static void SetFlyState(ref SysDefine.FlyState myFlyState, SysDefine.FlyState state)
        {
            // Writing through the ref parameter changes the caller's own variable rather than a
            // local copy.
            myFlyState = state;
        }

        #endregion

        #region 场景Name
        /// <summary>
        /// These must match strings other scripts pass as literals, for example ReturnPanel opens
        /// "GamePanel" and compares the scene name with "AirPlaneGame"; renaming one side alone
        /// breaks the match.
        /// </summary>
        public const string SYS_StartPanel = "StartPanel";
        public const string SYS_GamePanel = "GamePanel";
        public const string SYS_PassPanel = "PassPanel";
        public const string SYS_LosePanel = "LosePanel";
        public const string SYS_ReturnPanel = "ReturnPanel";
        public const string SYS_WinPanel = "WinPanel";
        public const string SYS_MenuPanel = "MenuPanel";
        public const string SYS_LoadingPanel = "LoadingPanel";
        public const string SYS_AirPlaneGame = "AirPlaneGame";
        public const string SYS_FruitGame = "FruitGame";
        public const string SYS_KillPairGame = "KillPairGame";
        public const string SYS_RecycleGame = "RecycleGame";
        public const string SYS_GameScene = "GameScene";
        #endregion

        #region 路径

        public const string SYS_UIManagerPath = "UIPrefabs/UIManager";
        public const string SYS_LevelImagePath = "AirPlaneGame/UI/Level";
        /// <summary>
        /// Ends with a slash so a prefab name can be appended directly to form a load path.
        /// </summary>
        public const string SYS_AirPlane_Path = "AirPlaneGame/Prefabs/Plane/"; //生成物体的路径
        
        #endregion

        #region 飞机类属性

        public const float Air_Player_Hp = 100f;

        public const float AirPlane_Damage1 = 10f;
        public const float AirPlane_Damage2 = 30f;
        public const float AirPlane_Damage3 = 50f;

        public static int AirPlane_ProduceTime = 0;

        /// <summary>
        /// Ten levels, the same count as the start panel's Btn_GQ1 to Btn_GQ10 buttons.
        /// </summary>
        public const int Air_GameLevel = 10; //关卡设置

        public const float Air_Start_MoveSpeed = 7f;

        public const float Air_Start_RotateSpeed = 0.6f;
        #endregion

        #region 本局游戏属性

        /// <summary>
        /// Current-run values start from the constants above.
        /// </summary>
        public static float Air_CurrentPlayer_Hp = Air_Player_Hp;

        public static int Air_CurrentAirPlane_Count = 0;

        public static float Air_Current_MoveSpeed = Air_Start_MoveSpeed;

        public static float Air_Current_RotateSpeed = Air_Start_RotateSpeed;
        #endregion

        #region 游戏状态判断
        public static bool AirPlaneHit = false;

        public static bool AirPlaneGameFirstGame = true;
        #endregion

        #region 分数，计时器属性
        public static int CurrentTime = 0;

        public static int CurrentScore = 1000;

        /// <summary>
        /// Counts from 1: StartPanel sets it to 1, and PassPanel adds 1 each time Next is pressed.
        /// </summary>
        public static int CurrentGameLevel = 1;

        public static int StartPointNumberInCurrentLevel = 3;

        public static int StartSoreInCurrentLevel = 0;
        #endregion
    }
}
