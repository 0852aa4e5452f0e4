/*
 * Receives Android peripheral state changes through a Java interface proxy and forwards the state
 * and the message list to connectManager.
 */
using System.Linq;
using UnityEngine;

/// <summary> Android 配件状态回调类 </summary>
public class AndroidPeripheralState : AndroidJavaProxy
{
    #region - 成员变量 -

    public const string STATE_CLASS_NAME = ".PeripheralState";
    #endregion

    #region - 系统函数 -

    public AndroidPeripheralState () : base (ConstData.PERIPHERAL_CONNECT_PACKAGE_NAME + STATE_CLASS_NAME) { }

    public void State (int state, string messages)
    {
        // Splitting on ';' and dropping empty entries turns "a;;b;" into ["a","b"]. A null
        // messages string throws.
        PlayerManager.Instance.connectManager.InvokeInternal (ConnectManager.PERPHERAL_STATE_COMMAND, state,
           messages.Split (';').Where (__ => !string.IsNullOrEmpty (__)).ToArray ());
    }
    #endregion
}
