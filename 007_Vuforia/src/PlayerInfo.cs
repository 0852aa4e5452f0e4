/*
 * Holds the player's screen mode. ToString reports it as single or dual screen, and treats every
 * value other than Single as dual.
 */
using UnityEngine;
using System;

/// <summary> 播放器信息类 </summary>
[Serializable]
public class PlayerInfo
{
    #region - 成员变量 -

    /// <summary> 屏数设置 </summary>
    public ScreenMode screenMode;
    #endregion

    #region - 系统函数 -

    public PlayerInfo ()
    {}

    public override string ToString ()
    {
        string report = string.Empty;
        report = "播放模式 : " + (screenMode == ScreenMode.Single ? "单屏" : "双屏") + "\n";
        return report;
    }
    #endregion
}
