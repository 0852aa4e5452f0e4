/// <summary> 配件类 </summary>
public class Peripheral
{
    #region - 成员变量 -

    /// <summary> 配件连接状态 </summary>
    public enum PeripheralState
    {
        /// <summary> 未连接 </summary>
        NoConnect,

        /// <summary> 扫描中 </summary>
        Scanning,

        /// <summary> 扫描完成 </summary>
        Scanned,

        /// <summary> 连接中 </summary>
        Connecting,

        /// <summary> 已连接 </summary>
        Connected,

        /// <summary> 断开连接 </summary>
        Disconnect,

        /// <summary> 重连 </summary>
        Reconnected,
    }

    /// <summary> 配件状态 </summary>
    /// <param name="state">State.</param>
    /// <param name="messages">Messages.</param>
    public delegate void State (int state, string messages);
    #endregion
}
