/*
 * Defines the file update states that native code reports, and the delegate shapes of the state,
 * progress and completion callbacks. The iOS callbacks name these delegates in their
 * MonoPInvokeCallback attributes, and the Android proxies use matching parameters.
 */
using System;
using UnityEngine;

/// <summary> 文件状态类 </summary>
public class FileUpdate
{
 
    #region - 成员变量 -

    /// <summary> 文件信息提示类 </summary>
    public enum FileInformationTip
    {
        IsNew, // 文件是最新的

        ChooseUpdate, // 通知选择是否更新

        ForcedUpdate, // 强制更新

        Updating, // 文件下载中

        FileNotExist, // 文件不存在
    }

    public State state;

    public Progress progress;

    public Complete complete;

    /// <summary> 状态回调 </summary>
    /// <param name="state">状态类型</param>
    /// <param name="message">当前信息</param>
    public delegate void State (int fileId, int state, string message);

    /// <summary> 进度回调 </summary>
    /// <param name="progress">进度</param>
    public delegate void Progress (int fileId, float progress);

    /// <summary> 完成回调 </summary>
    public delegate void Complete (int fileId, string filePath);

    #endregion

}
