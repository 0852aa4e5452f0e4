/*
 * Receives Android file update states through a Java interface proxy and forwards them to
 * connectManager under "File State Command".
 */
using UnityEngine;

/// <summary> Android文件更新状态回调类 </summary>
public class AndroidFileUpdateState : AndroidJavaProxy
{
    #region - 成员变量 -

    public const string STATE_CLASS_NAME = ".FileUpdateState";
    #endregion

    #region - 系统函数 -

    public AndroidFileUpdateState () : base (ConstData.FILE_UPDATE_PACKAGE_NAME + STATE_CLASS_NAME) { }

    /// <summary> Android文件更新状态 </summary>
    /// <param name="state">State. </param>
    /// <param name="message">Message. </param>
    public void State (int fileId, int state, string message)
    {
        // The state is cast to FileInformationTip only so the log prints its name. The raw int is
        // what gets forwarded.
        Debug.LogFormat ("File Id: {0} State: {1} Message: {2}", fileId, (FileUpdate.FileInformationTip) state, message);
        PlayerManager.Instance.connectManager.InvokeInternal (ConnectManager.FILE_STATE_COMMAND, fileId, state, message);
    }
    #endregion
}
