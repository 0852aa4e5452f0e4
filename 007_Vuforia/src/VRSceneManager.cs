/*
 * Common base for VR player scenes. Each button that can end the scene sets its own flag before
 * Escape. When the scene jump completes, JumperSceneOver checks the function Back and peripheral
 * Home flags, clears them and returns to the AR entrance behind the escape mask. Each subclass
 * keeps its own static instance, and every Awake in the chain sets its own level's field, so all
 * levels point at the same object.
 */
using UnityEngine;

/// <summary>
/// VR播放器
/// </summary>
public abstract class VRSceneManager : BaseSceneManager
{
    //防止多次onclick事件
    protected bool useFunctionBackButton = false;
    protected bool usePeripheralBackButton = false;
    protected bool usePeripheralHomePageButton = false;

    private static VRSceneManager instance = null;
    public static VRSceneManager Instance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType also matches subclasses, so this finds whichever video scene
                // manager is loaded.
                instance = FindObjectOfType<VRSceneManager>();
            }
            return instance;
        }
    }

    //切换物体状态列表for 视频
    protected System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<HighlightModel>>
        highlighterList = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<HighlightModel>>();

    /// <summary>
    /// 高亮
    /// </summary>
    /// <param name="target"></param>
    /// <param name="enabled"></param>
    public void HighlightingModel(GameObject target,bool enabled)
    {
    }

    /// <summary>
    /// 是否交互
    /// </summary>
    /// <param name="target"></param>
    /// <param name="interactable"></param>
    public void HighlightingModelInteractable(GameObject target, bool interactable)
    {
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    protected override void FireFunctionButton(FunctionButtonType buttonType)
    {
        base.FireFunctionButton(buttonType);
        switch (buttonType)
        {
            case FunctionButtonType.BACK:
                // The flag is recorded before Escape so that JumperSceneOver can tell how the
                // scene was left.
                useFunctionBackButton = true;
                Escape();
                break;
        }
    }

    protected override void FirePeripherButton(PeripheralButtonType buttonType)
    {
        switch (buttonType)
        {
            case PeripheralButtonType.Back:
                // Unlike Home, the peripheral Back button only records the press and does not call
                // Escape here.
                usePeripheralBackButton = true;
                break;

            case PeripheralButtonType.HomePage:
                usePeripheralHomePageButton = true;
                Escape();
                break;
        }
    }

    protected override void JumperSceneOver()
    {
        base.JumperSceneOver();
        // Each branch clears its flag first, so a later scene jump does not repeat the return.
        if (useFunctionBackButton)
        {
            //看过载入进出
            useFunctionBackButton = false;
            PlayerManager.Instance.settingManager.EscapeMaskActive(true);
            PlayerManager.Instance.connectManager.LoadAREntrance();
        }
        if (usePeripheralHomePageButton)
        {
            //首页
            usePeripheralHomePageButton = false;
            PlayerManager.Instance.settingManager.EscapeMaskActive(true);
            PlayerManager.Instance.connectManager.LoadAREntrance();
        }
    }

    private void HighlightEnabled(string targetName, bool enabled)
    {
    }

    private void HighlightInteractable(string targetName, bool interactable)
    {
    }
}
