/*
 * Editor version of the player settings, backed by inspector fields. The getters return those
 * fields, but the setters only log. A Get after a Set therefore still returns the inspector value.
 */
using UnityEngine;

/// <summary> Unity编辑器玩家配置类 </summary>
public class EditorConfig : MonoBehaviour, IPlayerConfig
{
    #region - 成员变量 -

    public SystemLanguage languageType;

    public bool useAR = true;

    public bool usePeripheral = true;
    #endregion

    #region - 系统函数 -

    /// <summary> 获取AR识别开启状态 </summary>
    /// <returns><c>true</c>, if internal get ARUseable was gotten, <c>false</c> otherwise.</returns>
    public bool internal_GetARUseable ()
    {
        return useAR;
    }

    /// <summary> 设置AR识别开启状态 </summary>
    /// <param name="useabled">true开启，false关闭.</param>
    public void internal_SetARUseable (bool useabled)
    {
        Debug.Log ("Set AR Useabled " + useabled);
    }

    /// <summary> 返回语言类型 </summary>
    /// <returns>The internal get language.</returns>
    public int internal_GetLanguageType ()
    {
        // The enum is returned as its int value, which ConfigManager casts back to SystemLanguage.
        return (int) languageType;
    }

    /// <summary> 获取配件可用 </summary>
    /// <returns><c>true</c>, if internal get peripheral useable was gotten, <c>false</c> otherwise.</returns>
    public bool internal_GetPeripheralUseable ()
    {
        return usePeripheral;
    }

    /// <summary> 设置配件可用 </summary>
    /// <param name="useabled">是否可用.</param>
    public void internal_SetPeripheralUseable (bool useabled)
    {
        Debug.Log ("Set Peripheral Useabled " + useabled);
    }
    #endregion
}
