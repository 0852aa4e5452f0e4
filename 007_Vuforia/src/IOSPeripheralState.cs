/*
 * Static iOS entry point for peripheral state, called from native code. Like the Android proxy, it
 * splits the messages on ';', drops empty entries and forwards the rest.
 */
using System.Linq;

using AOT;
using UnityEngine;

/// <summary> IOS配件状态回调类 </summary>
public class IOSPeripheralState
{
    #region - 系统函数 -

    [MonoPInvokeCallback (typeof (Peripheral.State))]
    public static void StateCallback (int state, string messages)
    {
        PlayerManager.Instance.connectManager.InvokeInternal ("Peripheral State Command", state,
            messages.Split (';').Where (__ => !string.IsNullOrEmpty (__)).ToArray ());
    }
    #endregion
}
