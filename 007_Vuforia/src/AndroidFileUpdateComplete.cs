/*
 * Receives the Android download-complete callback through a Java interface proxy. It logs the file
 * ID and path, then forwards both to connectManager under "File Complete Command".
 */
using UnityEngine;

/// <summary> Android文件更新完成回调类 </summary>
public class AndroidFileUpdateComplete : AndroidJavaProxy
{
    #region - 成员变量 -

    public const string COMPLETE_CLASS_NAME = ".FileUpdateComplete";
    #endregion

    #region - 系统函数 -

    public AndroidFileUpdateComplete () : base (ConstData.FILE_UPDATE_PACKAGE_NAME + COMPLETE_CLASS_NAME) { }

    /// <summary> Anroid文件完成下载 </summary>
    /// <param name="fileId">File id. </param>
    /// <param name="filePath">File path. </param>
    public void Complete (int fileId, string filePath)
    {
        Debug.LogFormat ("File Id: {0} Complete Path: {1}", fileId, filePath);
        PlayerManager.Instance.connectManager.InvokeInternal (ConnectManager.FILE_COMPLETE_COMMAND, fileId, filePath);
    }
    #endregion
}
