/*
 * Static iOS entry point for file update states. It logs the state by its FileInformationTip name,
 * then forwards the raw int and the message to connectManager.
 */
using AOT;
using UnityEngine;

/// <summary> IOS文件更新状态回调类 </summary>
public class IOSFileUpdateState
{
    #region - 系统函数 -

    /// <summary> IOS文件更新状态</summary>
    /// <param name="state">State.</param>
    /// <param name="message">Message.</param>
    [MonoPInvokeCallback (typeof (FileUpdate.State))]
    public static void StateCallback (int fileId, int state, string message)
    {
        Debug.LogFormat ("File Id: {0} State: {1} Message: {2}", fileId, (FileUpdate.FileInformationTip) state, message);
        PlayerManager.Instance.connectManager.InvokeInternal ("File State Command", fileId, state, message);
    }
    #endregion
}
