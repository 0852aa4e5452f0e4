/*
 * Relays the Android back button to whatever action is set on callEscapeButton, and does nothing
 * when that action is null.
 */
using System;

using UnityEngine;

/// <summary> Android消息管理器 </summary>
public class AndroidMessageManager : MonoBehaviour
{
    #region - 成员变量 -

    public Action callEscapeButton;

    #endregion
    #region - 系统函数 -

    public void AndroidCallEscapeButton ()
    {
        Debug.Log ("Android Escape Fire");
        if (callEscapeButton != null)
        {
            callEscapeButton ();
        }
    }

    #endregion

    #region - 私有函数 -

    private static AndroidMessageManager instance;
    public static AndroidMessageManager Instance
    {
        get
        {
            // When read before any Awake has run, this falls back to searching the scene. After
            // that, each Awake points instance at the newest object.
            if (instance == null)
            {
                instance = FindObjectOfType<AndroidMessageManager> ();
            }
            return instance;
        }
    }
    
    private void Awake ()
    {
        instance = this;
    }
    #endregion
}
