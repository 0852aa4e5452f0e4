/*
 * A flat UI menu button. It keys itself by the name of its FunctionButton2DType and reports each
 * click to the setting manager by that type. FunctionButton2DController calls Init in Awake,
 * before it reads buttonName.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FunctionButton2D : MonoBehaviour
{
    public GameObject container;
    public Image icon;
    public FunctionButtonInfo functionButtonInfo;

    [Serializable]
    public class FunctionButtonInfo
    {
        public string buttonName;
        public FunctionButton2DType settingType;
        public Sprite sprite;
        public FunctionButtonInfo(FunctionButton2DType settingType, Sprite sprite)
        {
            this.settingType = settingType;
            this.buttonName = settingType.ToString();
            this.sprite = sprite;
        }
    }

    public virtual void Init()
    {
        // The sprite is taken from the icon Image at this moment, so later changes to the icon are
        // not reflected in the record.
        functionButtonInfo = new FunctionButtonInfo(functionButtonInfo.settingType, icon.sprite);
    }

    public virtual void Visible(bool visible)
    {
        container.SetActive(visible);
    }

    public virtual void OnClick()
    {
        PlayerManager.Instance.settingManager.FunctionButton2DOnFire(functionButtonInfo.settingType);
    }
}
