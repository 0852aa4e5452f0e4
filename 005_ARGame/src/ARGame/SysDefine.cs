namespace ARGame
{
    /// <summary>
    /// 系统配置类
    /// </summary>
    public class SysDefine
    {
        //系统当前日期
        public static int[] Date_Time = new int[] { 9, 15 };
        //背景音乐播放开关
        public static bool IsAudioOpen = true;
        //无论是谁飞 都用这个布尔值控制
        public enum FlyState
        {
            Freedom,
            Attack,
            Flee
        }
        //通用设置
        public static bool IsPlayingGame = false;               //是否正在进行游戏 true表示正在进行 __共同
        public static bool IsPlayingGamePause = false;
        public const float GameTimeScale = 1;//在当前界面游戏正常播放 而不是子界面打开  --共同
        public static int CurrentTime = 0;                      //游戏从开始到结束所用时间--共同
        public static int CurrentScore = 1000;                  //当前得分        --共同
        public static int CurrentGameLevel = 1;                 //当前游戏等级--飞机&&回收
        public static int StartPointNumberInCurrentLevel = 3;   //每关开始的的时候-看牌面 你需要知道 才能并出来--共同
        public static int StartSoreInCurrentLevel = 0;          //每关销毁判断 目前是0--共同
        //界面名字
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
        public const string SYS_UIManagerPath = "UIPrefabs/UIManager";
        //跳到场景就是跳到场景 有关这些 跳到场景后的代码是和具体场景代码 进行游戏过程的代码
        //写在场景类中的 在各自的游戏中去写
        #region 回收垃圾游戏
        //场景上垃圾的个数--需要改动的话就改在这里 降低风险控制风险--大多数变量还是用存量--预定义初值
        //策划默认垃圾最多12个。
        public const int TrashNumber = 12; //20171229 --策划改动--从15个改成12个
        public const string SYS_TrashLoadPath = "RecycleGame/Prefabs/Trash";//垃圾数加载的路径
        /// <summary>
        /// 游戏总时间--从游戏开始到结束--
        /// </summary>
        public const int Recycle_GameTime = 300;//游戏时间默认5*60 Recycle_GameTime  改动需求
        public static int Recycle_GameLevel = 3;//游戏关数 Recycle_GameLevel
        /// <summary>
        /// 在当前场景出来的垃圾数目
        /// </summary>
        public static int CurrentTrashNumber = 3;
        /// <summary>
        /// 当前垃圾转动速度
        /// </summary>
        public static float Current_RotateSpeed = 1;
        /// <summary>
        /// 当前关卡内每个垃圾会出来几次
        /// </summary>
        public const int Recycle_TimesInCurrentLevel = 3;
        #endregion
        #region 飞机游戏△
        //生成飞机的文件夹  直接放到一个场景里去加载 不用单独做界面
        public static GameMode CurrentGameMode = GameMode.None;
        public static int CurrentHp = 5;
        public static float EmitWaitTime = 6;
        public static float DisappearTime = 12f;
        public static float EmitVelocity = 6.5f;       //飞机发射的速度
        public static bool FireSwith = true;          //总开关 判断飞机游戏能不能发射方法			
        //区分场景和界面 不在界面加载的类型 不叫Panel
        public const string SYS_LevelImagePath = "AirPlaneGame/UI/Level";//当前难度等级显示--飞机和水果各有所不同
        //飞机策划需求 飞机去往一个路径一个路径去 目前策划有个很小的路径 大路径 
        public const string SYS_AirPlane_Path = "AirPlaneGame/Prefabs/Plane/";
        public static int AirPlane_ProduceTime = 0;//飞机产生的速度
        //飞机属性
        /// <summary>
        /// 玩家飞机的最大血量
        /// </summary>
        public const float Air_Player_Hp = 100;
        /// <summary>
        /// 路径一
        /// </summary>
        public const float AirPlane_Damage1 = 10;
        /// <summary>
        /// 路径二
        /// </summary>
        public const float AirPlane_Damage2 = 30;
        /// <summary>
        /// 路径三
        /// </summary>
        public const float AirPlane_Damage3 = 50;
        /// <summary>
        /// 飞机游戏关卡数
        /// </summary>
        public const int Air_GameLevel = 10;
        public const float Air_Start_MoveSpeed = 7;
        public const float Air_Start_RotateSpeed = 0.6f;
        public static float Air_CurrentPlayer_Hp = Air_Player_Hp;//2017.10.27存量.
        public static int Air_CurrentAirPlane_Count = 0;//控制飞机在界面上个数
        public static float Air_Current_MoveSpeed = 7;//当前移动速度 7
        public static float Air_Current_RotateSpeed = Air_Start_RotateSpeed;//当前转向速度 0.6
        public static bool AirPlaneHit = false; //某个飞机被击中-为了在跳转场景之后 提醒记得消灭这些被击中的飞机
        public static bool AirPlaneGameFirstGame = true;   //只在进入到当前场景的时候第一次生成飞机 第一次加载飞机在玩家后面！！-》 AirPlaneGame
        #endregion
        #region 消除水果游戏
        public const string SYS_BoxLoadPath = "KillPairGame/Prefabs/Box";//碎片预设加载路径
        public const int KillPair_GameTime = 180;//消除水果游戏总时间 3分钟开始
        public static int OpenBoxNumber = 0;//所有成功消除宝箱的数量--（用于场景切换）
        public static int KillPair_GameLevel = 4;//策划说4次
        public static int CurrentPointNumber = 2;//当前出现的碎片数量
        public const int KillPair_TimesInCurrentLevel = 4;//当前关卡内 碎片个数实际上出现次数 --策划说 碎片 4张
        #endregion

        /// <summary>
        /// 设置飞行状态
        /// </summary>
        public static void SetFlyState(ref FlyState myFlyState, FlyState state)
        {
            myFlyState = state;
        }
    }
}
