/*
 * Lets the user adjust an eye distance with two hold-to-fill buttons before entering AR. Start
 * seeds eyesDistance from the stored viewer parameters minus offset. It then watches the value
 * every frame to refresh the label, feed the head controller and enable or disable the buttons.
 * Each fill progress event moves the value by one step, and EnterAR writes the value back and
 * loads the AR entrance.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AR设置场景
/// 输入瞳距
/// </summary>
public class ARSettingSceneManager : BaseSceneManager
{
    /// <summary>
    /// 左按钮
    /// </summary>
    public SupperButton leftButton;
    /// <summary>
    /// 右按钮
    /// </summary>
    public SupperButton rightButton;
    /// <summary>
    ///显示瞳距
    /// </summary>
    public Text dispaleLabel;
    /// <summary>
    /// 瞳距值
    /// </summary>
    [RangeReactiveProperty(35f, 75f)]
    public FloatReactiveProperty eyesDistance;

    /// <summary>
    /// 最小瞳距
    /// </summary>
    private const float MINI_EYEDISTANCE = 10f;
    /// <summary>
    /// 最大瞳距
    /// </summary>
    private const float MAXI_EYEDISTANCE = 50f;

    /// <summary>
    /// Added to eyesDistance for display and storage, so eyesDistance holds the shown value minus
    /// 25.
    /// </summary>
    private const float offset = 25;

    /// <summary>
    /// 每次长按增量
    /// </summary>
    private float step;
    private MultipleHeadPlayerController headController;

    public override bool RotateEnable()
    {
        return true;
    }

    /// <summary>
    /// 进入AR
    /// </summary>
    public void EnterAR()
    {
        // Example: eyesDistance 38 gives (38 + 25) / 1000 = 0.063.
        ViewerParameters.SetInterLensDistance((eyesDistance.Value + offset) / 1000);
        PlayerManager.Instance.connectManager.LoadAREntrance();
    }

    protected override void Awake()
    {
        base.Awake();
        headController = PlayerManager.Instance.GetController(HRKit.Player.Internal.PlayerControllerType.MULTIPLE_HEAD) as MultipleHeadPlayerController;
        // The left button's fill step is reused for both directions, so the right button's own
        // step is never read.
        step = leftButton.fillStep;
    }
    protected override void Start()
    {
        base.Start();
        PlayerManager.Instance.loadingUIManager.Loading(false);
        //初始化设置
        float distance = ViewerParameters.GetParameters().InterLensDistance * 1000 - offset;
        // Replaces whatever property the inspector assigned; a stored 0.063 becomes 0.063 * 1000 -
        // 25 = 38.
        eyesDistance = new FloatReactiveProperty(distance);
        // ObserveEveryValueChanged polls once per frame, so the bounds check runs after a step is
        // applied, and the value can pass 10 or 50 by up to one step before a button is disabled.
        this.ObserveEveryValueChanged(a => a.eyesDistance.Value).Subscribe(value =>
        {
            //只能一侧
            if (value < MINI_EYEDISTANCE)
            {
                leftButton.enabled = false;
            }
            else if (value > MAXI_EYEDISTANCE)
            {
                rightButton.enabled = false;
            }
            else
            {
                // Inside the bounds both buttons are re-enabled, which undoes a disable from
                // either side.
                if (!leftButton.enabled)
                {
                    leftButton.enabled = true;
                }
                if (!rightButton.enabled)
                {
                    rightButton.enabled = true;
                }
            }
            //展示
            dispaleLabel.text = (value + offset).ToString("f0");
            // The head controller gets half the scaled value, e.g. 63 / 1000 / 2 = 0.0315.
            headController.SetInterLensDistance((eyesDistance.Value + offset) / 1000 / 2);
        });

        leftButton.onFillProgress.Subscribe(__ =>
        {
            eyesDistance.Value -= step;
        });
        rightButton.onFillProgress.Subscribe(__ =>
        {
            eyesDistance.Value += step;
        });
    }

    protected override bool ARUseable()
    {
        return false;
    }

    /// <summary>
    /// Peripheral buttons do nothing in this scene, and the base handler is not called.
    /// </summary>
    protected override void FirePeripherButton(PeripheralButtonType buttonType)
    {

    }
}
