/*
 * Holds the game's shared settings: the audio and playing flags, score, level start values, fish
 * count and coin type, harpoon speed and rotation flag, the shoot switch, and resource paths for
 * UI panels, fish models and coin digit sprites.
 */
using UnityEngine;

namespace ARGame
{
    /// <summary>
    /// Everything here is static or const, so all scripts read and write one shared copy;
    /// ReturnPanel, for example, clears IsPlayingGame and sets ShootSwitch directly.
    /// CurrentFishNumber starts at FishNumber, which is 30.
    /// </summary>
    public class SysDefine
    {

        /** ***公共控制脚本系统部分***  */
        //声音开关
        public static bool IsAudioOpen = true;

        //正在玩游戏标志
        public static bool IsPlayingGame = false;

        //当前游戏速度  1、0
        public const float GameTimeScale = 1f;

        //当前积分
        public static int CurrentScore = 1000;

        //当前关卡锚点编号
        public static int StartPointNumberInCurrentLevel = 3;

        //从当前关卡开始，玩家积分
        public static int StartSoreInCurrentLevel = 0;

        /// <summary>
        /// Panel names used to open UI forms; ReturnPanel passes SYS_GamePanel to OpenUIForm when
        /// No is pressed.
        /// </summary>
        public const string   SYS_StartPanel   = "StartPanel";
        public const string   SYS_GamePanel    = "GamePanel";
        public const string   SYS_LosePanel    = "LosePanel";
        public const string   SYS_ReturnPanel  = "ReturnPanel";

        /// <summary>
        /// Resource path of the UI manager prefab. In the digit sprite path array further down,
        /// index i holds the path under SYS_COINNUMBER_PATH that ends in i, for 0 to 9.
        /// </summary>
        public const string SYS_UIManagerPath = "UIPrefabs/UIManager";

        /*  场景3D状态控制 部分  */

        /**  翻页鱼部分  **/
        //鱼的数量
        public const int FishNumber = 30;

        //鱼行路径
        public const string SYS_FISHMODEL_PATH = "FishGame/Prefabs/Fish/";

        //当前鱼币类型
        public static CoinType FishCoinType = CoinType.Copper;
        /**  翻页鱼部分  **/

        /**  箭（鱼叉）部分  **/
        //鱼叉移动速度
        public static float HarpoonSpeed = 50;
        //检测鱼叉是否碰撞（是否  旋转）标志
        public static bool IsHarpoonRotate = false;
        /**  箭（鱼叉）部分  **/

        /**  UI部分  **/
        //当前场景该生成的总鱼量
        public static int CurrentFishNumber = FishNumber;

        //鱼币数图片所在目录
        public const string SYS_COINNUMBER_PATH = "FishGame/UI/FishSprite/Number/";

        //鱼币数图片的路径
        public static string[] SYS_COINNUMBERS_PATHCOLLECTION =
        {
            "FishGame/UI/FishSprite/Number/0",
            "FishGame/UI/FishSprite/Number/1",
            "FishGame/UI/FishSprite/Number/2",
            "FishGame/UI/FishSprite/Number/3",
            "FishGame/UI/FishSprite/Number/4",
            "FishGame/UI/FishSprite/Number/5",
            "FishGame/UI/FishSprite/Number/6",
            "FishGame/UI/FishSprite/Number/7",
            "FishGame/UI/FishSprite/Number/8",
            "FishGame/UI/FishSprite/Number/9",
        };

        //发射开关按钮标志
        public static bool ShootSwitch = true;
        /**  UI部分  **/
    }
}
