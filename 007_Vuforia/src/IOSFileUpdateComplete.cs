/*
 * Static iOS entry point for download completion. MonoPInvokeCallback lets native code call it
 * under AOT compilation. It forwards the file ID and path to connectManager, just as the Android
 * proxy does.
 */
using AOT;
using UnityEngine;

/// <summary> IOS 文件更新完成回调类 </summary>
public class IOSFileUpdateComplete
{
    #region - 系统函数 -

    /// <summary> IOS文件完成下载 </summary>
    /// <param name="fileId">File id.</param>
    /// <param name="filePath">File path.</param>
    [MonoPInvokeCallback (typeof (FileUpdate.Complete))]
    public static void CompleteCallback (int fileId, string filePath)
    {
        Debug.LogFormat ("File Id: {0} Complete Path: {1}", fileId, filePath);
        PlayerManager.Instance.connectManager.InvokeInternal ("File Complete Command", fileId, filePath);
    }
    #endregion
}
