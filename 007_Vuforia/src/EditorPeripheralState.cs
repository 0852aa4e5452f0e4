/*
 * Forwards editor peripheral states. The messages arrive already split, so they pass through
 * unchanged.
 */
using UnityEngine;
public class EditorPeripheralState
{
    #region - 系统函数 -

    public static void State (int state, string[] messages)
    {
        PlayerManager.Instance.connectManager.InvokeInternal (ConnectManager.PERPHERAL_STATE_COMMAND, state, messages);
    }
    #endregion
}
