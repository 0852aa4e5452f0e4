/*
 * Keeps a Text component's string in step with the configured language. Awake subscribes to
 * languageType and looks up key on every emitted value; OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LocalizationLoad : MonoBehaviour {
    public enum LocalizationType {
        Text
    }
    public LocalizationType localizationType;
    public string key;
    private System.IDisposable languageDisposable;

    private void Awake()
    {
        languageDisposable = PlayerManager.Instance.configManager.languageType.Subscribe(SetLocalization);
    }

    private void OnDestroy()
    {
        languageDisposable.Dispose();
    }

    /// <summary>
    /// The language argument is not used; the text comes from Localization.GetText(key) alone.
    /// </summary>
    private void SetLocalization(SystemLanguage language) {
        switch (localizationType)
        {
            case LocalizationType.Text:
                // Requires a Text component on the same GameObject, which is fetched on every
                // change.
                GetComponent<Text>().text = Localization.GetText(key);
                break;
            default:
                break;
        }
    }
}
