using ARGame;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ARGame
{
    public enum GameMode
    {
        None,
        ///<summary>
        /// 血量模式
        ///</summary>
        HPMode,
        ///<summary>
        /// 时间模式
        ///</summary>
        TimeMode,
        ///<summary>
        /// Msth模式
        ///</summary>
        MusthMode
    }

    /// <summary>
    ///  飞机等级
    /// </summary>
    public enum AirPlaneLevel
    {
        ///<summary>
        /// 子弹产生1
        ///</summary>
        Damage1,
        ///<summary>
        /// 子弹产生2
        ///</summary>
        Damage2,
        ///<summary>
        /// 子弹产生3
        ///</summary>
        Damage3,
        ///<summary>
        /// boss子弹
        ///</summary>
        Damage_Boss,
        ///<summary>
        /// 大boss子弹
        ///</summary>
        Damage_BBoss,
    }

    /// <summary>
    /// 鱼类类型
    /// </summary>
    public enum FishType
    {
        BlueTang,
        ButterflyFish,
        ClownFish,
        Discus,
        Moorish,
        NapoleonFish,
        Oreochromis,
        Piranha,
        PurpleFish,
        RedRockfish
    }

    public enum CoinType
    {
        Gold,
        Silver,
        Copper,
    }

    public enum FishMoveMode
    {
        None,        //0
        Straight,    //0-180°
        InclinedDown, //180-270°
        Up,           // 90-180°
        Oblique,      //0-90
        Quick,        //加速0-180
        Flee,         //逃跑
        Target        //朝目标移动
    }


    public enum FishRotateMode
    {
        /// <summary>
        /// 默认不做UI面朝向目标处理
        /// </summary>
        None,
        /// <summary>
        /// 随机角度
        /// </summary>
        RandomRotate,
        /// <summary>
        /// 0-90  正常朝向  GetRotateR2L
        /// </summary>
        Right,
        /// <summary>
        /// 90-180打印朝向 GetRotateL2R
        /// </summary>
        Left
    }
}
