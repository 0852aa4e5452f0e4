/*
 * Reads and writes the player settings on Android by calling methods on a Java object created in
 * Awake, so these methods depend on Awake having run first. Booleans cross as ints: true is sent
 * as 1 and false as 0, and any nonzero int read back counts as true. The language comes back as a
 * raw int, which ConfigManager casts to SystemLanguage.
 */
using UnityEngine;

/// <summary> Android 玩家配置类 </summary>
public class AndroidConfig : MonoBehaviour, IPlayerConfig
{
    private AndroidJavaObject currentActivety;

    #region - 系统函数 -

    /// <summary> 获取AR识别开启状态 </summary>
    /// <returns><c>true</c>, if internal get ARUseable was gotten, <c>false</c> otherwise.</returns>
    public bool internal_GetARUseable ()
    {
        int result = 0;
        // If the call does not write into result, it stays 0 and reads as false.
        AndroidMethod.CallObjectMethod (ref result, currentActivety, "GetARUseable");
        return result == 0 ? false : true;
    }

    /// <summary> 设置AR识别开启状态 </summary>
    /// <param name="useabled">true开启，false关闭.</param>
    public void internal_SetARUseable (bool useabled)
    {
        AndroidMethod.CallObjectMethod (currentActivety, "SetARUseable", useabled ? 1 : 0);
    }

    /// <summary> 返回语言类型 </summary>
    /// <returns>The internal get language.</returns>
    public int internal_GetLanguageType ()
    {
        int result = 0;
        AndroidMethod.CallObjectMethod (ref result, currentActivety, "GetLanguageType");
        return result;
    }

    /// <summary> 获取配件可用 </summary>
    /// <returns><c>true</c>, if internal get peripheral useable was gotten, <c>false</c> otherwise.</returns>
    public bool internal_GetPeripheralUseable ()
    {
        int result = 0;
        AndroidMethod.CallObjectMethod (ref result, currentActivety, "GetPeripheralUseable");
        return result == 0 ? false : true;
    }

    /// <summary> 设置配件可用 </summary>
    /// <param name="useabled">是否可用.</param>
    public void internal_SetPeripheralUseable (bool useabled)
    {
        AndroidMethod.CallObjectMethod (currentActivety, "SetPeripheralUseable", useabled ? 1 : 0);
    }
    #endregion

    #region - 私有函数 -

    private void Awake ()
    {
        currentActivety = AndroidMethod.CreateAndroidObject ("com.unity3d.player.UnityPlayer");
    }
    #endregion
}
