/*
 * Receives Android download progress through a Java interface proxy. It logs the file ID and
 * progress value, then forwards both to connectManager under "File Progress Command".
 */
using UnityEngine;

/// <summary> Android文件更新进度回调类 </summary>
public class AndroidFileUpdateProgress : AndroidJavaProxy
{
    #region - 成员变量 -

    public const string PROGRESS_CLASS_NAME = ".FileUpdateProgress";
    #endregion

    #region - 系统函数 -

    public AndroidFileUpdateProgress () : base (ConstData.FILE_UPDATE_PACKAGE_NAME + PROGRESS_CLASS_NAME) { }

    /// <summary> Android文件下载进度 </summary>
    /// <param name="progress">Progress. </param>
    public void Progress (int fileId, float progress)
    {
        Debug.LogFormat ("File Id: {0} Update Progress {1}", fileId, progress);
        PlayerManager.Instance.connectManager.InvokeInternal (ConnectManager.FILE_PROGRESS_COMMAND, fileId, progress);
    }
    #endregion
}
