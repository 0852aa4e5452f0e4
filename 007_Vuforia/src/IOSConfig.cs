/*
 * iOS version of the player settings. It calls native functions linked into the app binary through
 * DllImport("__Internal"). Booleans cross as ints: true is passed as 1 and false as 0, and any
 * nonzero result reads as true. The language comes back as the raw int from the native
 * GetLanguage, which ConfigManager casts to SystemLanguage.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary> IOS玩家配置类 </summary>
public class IOSConfig : MonoBehaviour, IPlayerConfig
{
    #region - 动态链接库相关 -

    [DllImport ("__Internal")]
    private static extern void SetARUseable (int useabled);

    [DllImport ("__Internal")]
    private static extern int GetARUseable ();

    [DllImport ("__Internal")]
    private static extern int GetLanguage ();

    [DllImport ("__Internal")]
    private static extern void SetPeripheralUseable (int useabled);

    [DllImport ("__Internal")]
    private static extern int GetPeripheralUseable ();
    #endregion

    #region - 系统函数 -
    /// <summary> 获取AR识别开启状态 </summary>
    /// <returns><c>true</c>, if internal get ARUseable was gotten, <c>false</c> otherwise.</returns>
    public bool internal_GetARUseable ()
    {
        // GetARUseable here is the native import, not the interface method.
        return GetARUseable () == 0 ? false : true;
    }

    /// <summary> 设置AR识别开启状态 </summary>
    /// <param name="useabled">true开启，false关闭.</param>
    public void internal_SetARUseable (bool useabled)
    {
        SetARUseable (useabled ? 1 : 0);
    }

    /// <summary> OC获取语言类型 </summary>
    /// <returns>The internal get language.</returns>
    public int internal_GetLanguageType ()
    {
        return GetLanguage ();
    }

    /// <summary> 设置配件可用 </summary>
    /// <param name="useabled">是否可用.</param>
    public void internal_SetPeripheralUseable (bool useabled)
    {
        SetPeripheralUseable (useabled ? 1 : 0);
    }

    /// <summary> 获取配件可用 </summary>
    /// <returns><c>true</c>, if internal get peripheral useable was gotten, <c>false</c> otherwise.</returns>
    public bool internal_GetPeripheralUseable ()
    {
        return GetPeripheralUseable () == 0 ? false : true;
    }
    #endregion
}
