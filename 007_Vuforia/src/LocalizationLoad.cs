using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LocalizationLoad : MonoBehaviour {
    public enum LocalizationType {
        Text
    }
    public LocalizationType localizationType;
    public string key;

    private void Awake()
    {
        PlayerManager.Instance.configManager.languageType.Subscribe(SetLocalization);
    }

    private void SetLocalization(SystemLanguage language) {
        switch (localizationType)
        {
            case LocalizationType.Text:
                GetComponent<Text>().text = Localization.GetText(key);
                break;
            default:
                break;
        }
    }
}
