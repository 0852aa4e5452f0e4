/*
 * Exposes the platform's player settings as reactive values. Awake takes the IPlayerConfig on the
 * same GameObject, starts AR as off and reads the language. Start pushes the language to
 * Localization. Whenever the app regains focus, AR is synced again and a changed language is
 * picked up. AR counts as usable only when the platform setting is on and the peripheral pad is
 * not interactable.
 */
using System;

using DG.Tweening;
using UniRx;
using UnityEngine;

/// <summary> Unity玩家配置管理类 </summary>
public class ConfigManager : MonoBehaviour
{
    #region - 成员变量 -

    /// <summary> 平台下播放器配置类 </summary>
    private IPlayerConfig m_playerConfig;

    /// <summary> 是否开启AR识别 </summary>
    public BoolReactiveProperty ARUsable { get; private set; }

    public ReactiveProperty<SystemLanguage> languageType { get; private set; }
    #endregion
   
    private SystemLanguage saveLanguageType;

        private void Awake ()
    {
        // GetComponent returns null when there is no IPlayerConfig on the same GameObject, and
        // then the language read below throws.
        m_playerConfig = GetComponent<IPlayerConfig> ();
        ARUsable = new BoolReactiveProperty (false);

        languageType = new ReactiveProperty<SystemLanguage> ((SystemLanguage) m_playerConfig.internal_GetLanguageType ());

    }

    private void Start ()
    {
        // Subscribing to a ReactiveProperty delivers its current value at once. saveLanguageType
        // and the localization are therefore set here, and again on every change.
        languageType.Subscribe ((__) =>
        {
            saveLanguageType = __;
            Localization.ManualSetLanguage (__);
        });
    }

    public void SynchronizeARUseabled ()
    {
        ARUsable.Value = m_playerConfig.internal_GetARUseable () && !PlayerManager.Instance.peripheralManager.padInteractable.Value;

        Debug.LogFormat ("同步==>识别手柄{0}", ARUsable.Value?"开":"关");
    }

    public bool GetPeripheralUseable ()
    {
        bool result = m_playerConfig.internal_GetPeripheralUseable ();
        Debug.Log ("蓝牙手柄开关 " + (result ? "开" : "关"));
        return result;

    }

    public void SetPeripheralUseable (bool useabled)
    {
        m_playerConfig.internal_SetPeripheralUseable (useabled);
    }

    /// <summary> 设置是否开启AR识别 </summary>
    /// <param name="useabled">开关.</param>
    public void SetARUseabled (bool useabled)
    {
        // The local value changes even when the pad is interactable. The next focus resync applies
        // the pad rule again.
        ARUsable.Value = useabled;
        m_playerConfig.internal_SetARUseable (useabled);
    }

    private void OnApplicationFocus (bool focus)
    {
        if (focus)
        {
            SynchronizeARUseabled ();
            // Compares against the last language delivered, so an unchanged setting is not
            // reassigned. For example, if English was saved and the platform now reports Chinese,
            // Chinese is assigned and the subscription runs again.
            if ((int)saveLanguageType != m_playerConfig.internal_GetLanguageType ())
            {
                languageType.Value = (SystemLanguage)m_playerConfig.internal_GetLanguageType ();
            }
        }
    }
}
