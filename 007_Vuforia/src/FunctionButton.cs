/*
 * A 3D menu button. It carries a serializable info record holding a name, a FunctionButtonType,
 * the object it lives on and an optional callback, and it routes each click from that record. A
 * click runs the callback if one is set; otherwise it reports the button's type to the setting
 * manager. FunctionButtonController calls the parameterless Init before it indexes buttons by
 * buttonName, so that name always comes from settingType. Awake takes the HighlightUI from
 * buttonObj, and Visible needs that component.
 */
using UnityEngine;
using System;

public class FunctionButton : MonoBehaviour
{
    public GameObject container;
    public FunctionButtonInfo functionButtonInfo;
    protected HighlightUI highlightUI;

    [Serializable]
    public class FunctionButtonInfo
    {
        public string buttonName;
        public FunctionButtonType settingType;
        public GameObject buttonObj;
        public Action buttonAction;

        public FunctionButtonInfo(string buttonName,Action buttonAction) {
            this.buttonName = buttonName;
            this.buttonAction = buttonAction;
        }
        public FunctionButtonInfo(FunctionButtonType settingType,GameObject buttonObj)
        {
            this.settingType = settingType;
            this.buttonName = settingType.ToString();
            this.buttonObj = buttonObj;
        }
    }

    public virtual void Init()
    {
        // Rebuilding the record through the type constructor sets buttonName to
        // settingType.ToString() and leaves buttonAction null, so these buttons always report
        // clicks by type.
        functionButtonInfo = new FunctionButtonInfo(functionButtonInfo.settingType,functionButtonInfo.buttonObj);

    }

    public virtual void Init(FunctionButtonInfo functionButtonInfo) {
        this.functionButtonInfo = functionButtonInfo;
    }

    public virtual void Visible(bool visible)
    {
        // The highlight is cleared before the container is toggled, so a button hidden while
        // hovered reappears in its normal colour. If the HighlightUI is not interactable, this
        // call does nothing.
        highlightUI.HighlightEnabled(false);
        container.SetActive(visible);
    }

    public virtual void OnClick()
    {
        // Only records built with the name-and-action constructor, or given an action later, take
        // this branch. The type-based constructor never sets an action.
        if (functionButtonInfo.buttonAction!=null)
        {
            functionButtonInfo.buttonAction();
        }
        else
        {
            PlayerManager.Instance.settingManager.FuncionButtonOnFire(functionButtonInfo.settingType);
        }
    }

    protected virtual void Awake()
    {
        // The component is read from buttonObj, not from this object, so the record must already
        // point at the object that carries HighlightUI when Awake runs.
        highlightUI = functionButtonInfo.buttonObj.GetComponent<HighlightUI>();
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
