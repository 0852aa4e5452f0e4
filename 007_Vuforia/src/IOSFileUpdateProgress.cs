/*
 * Static iOS entry point for download progress, callable from native code through
 * MonoPInvokeCallback. It logs the file ID and progress, then forwards both to connectManager.
 */
using System;
using AOT;
using UnityEngine;

/// <summary> IOS文件更新进度回调类 </summary>
public class IOSFileUpdateProgress
{
    #region - 系统函数 -

    /// <summary> IOS文件下载进度 </summary>
    /// <param name="progress">Progress.</param>
    [MonoPInvokeCallback (typeof (FileUpdate.Progress))]
    public static void ProgressCallback (int fileId, float progress)
    {
        Debug.LogFormat ("File Id: {0} Update Progress {1}", fileId, progress);
        PlayerManager.Instance.connectManager.InvokeInternal ("File Progress Command", fileId, progress);
    }
    #endregion
}
